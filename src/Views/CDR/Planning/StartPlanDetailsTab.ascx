<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.StartPlanDetailsTab" %>
<wx:UserControlContainer id="uccDetailSwap" runat="server" />
