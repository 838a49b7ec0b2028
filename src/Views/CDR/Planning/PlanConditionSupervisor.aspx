<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanConditionSupervisor" %>
<html><head><title>Planning</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbConditionSupervisor" Title="Supervisor Approval" runat="server">
<wx:Button id="btOk" Text="Approve" Event="OnConditionSuperSave" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnConditionSuperClose" runat="server" />
</wx:NavigationBar>
<wx:GroupBox id="gbConditionSupervisor" Title="A supervisor must approve this condition" runat="server">
<p><wx:EditBox id="ebUserName" Caption="Supervisor user name" Bind="SupervisorApproval.Supervisor.UserName" runat="server" /></p>
<p><wx:EditBox id="ebPassword" Caption="Password" TextMode="Password" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
