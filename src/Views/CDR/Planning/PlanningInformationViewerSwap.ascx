<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanningInformationViewerSwap" %>
<wx:UserControlContainer id="uccHeader" runat="server" />
<wx:UserControlContainer id="uccTabPages" runat="server" />
