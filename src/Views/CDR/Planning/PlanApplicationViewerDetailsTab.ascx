<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplicationViewerDetailsTab" %>
<wx:UserControlContainer id="UserControlUcc" runat="server" />
