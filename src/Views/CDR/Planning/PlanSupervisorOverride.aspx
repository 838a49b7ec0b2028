<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Supervisor Override</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbSupervisorOverride" Title="Supervisor Override" runat="server">
<wx:Button id="btSave" Text="Approve" Event="OnSupervisorOverrideSave" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnNavigationClose" runat="server" />
</wx:NavigationBar>
<wx:GroupBox id="gbApplication" Title="Application" runat="server">
<p><wx:EditBox id="ebApNumber" Caption="Application #" Bind="PlanningApplication.ApplicationNumber" Enabled="false" runat="server" /></p>
<p><wx:EditBox id="ebMilestoneFrom" Caption="From milestone" Bind="SupervisorApproval.MilestoneFrom.Code" Enabled="false" runat="server" />
<wx:EditBox id="ebMilestoneTo" Caption="To milestone" Bind="SupervisorApproval.MilestoneTo.Code" Enabled="false" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="gbSupervisor" Title="Supervisor" runat="server">
<p><wx:EditBox id="ebUserName" Caption="User name" Bind="SupervisorApproval.Supervisor.UserName" runat="server" />
<wx:EditBox id="ebPassword" Caption="Password" TextMode="Password" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
