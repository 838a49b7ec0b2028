<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanCheckApplicationStatus" %>
<html><head><title>Check Application Status</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbPlanCheckApplStatus" Title="Check Application Status" runat="server">
<wx:Button id="btClose" Text="Close" Event="OnNavigationClose" runat="server" />
</wx:NavigationBar>
<wx:GroupBox id="gbApInfo" Title="Application" runat="server">
<p><wx:EditBox id="ebAPNo" Caption="Application #" Bind="PlanningApplication.ApplicationNumber" Enabled="false" runat="server" />
<wx:EditBox id="ebApplicationType" Caption="Type" Bind="PlanningApplication.ApplicationType.ApplicationType" Enabled="false" runat="server" />
<wx:EditBox id="ebApplTypeDesc" Bind="PlanningApplication.ApplicationType.Description" Enabled="false" runat="server" /></p>
<p><wx:EditBox id="ebStatus" Caption="Status" Bind="PlanningApplication.PlanApplicationStatus.Code" Enabled="false" runat="server" />
<wx:EditBox id="ebProcessState" Caption="Milestone" Bind="PlanningApplication.ProcessState.Code" Enabled="false" runat="server" /></p>
<p><wx:HTMLComments id="hcComments" Caption="Milestone comments" Bind="PlanningApplication.ProcessState.Comments" Enabled="false" runat="server" /></p>
</wx:GroupBox>
<p><wx:CheckBox id="cbShowAll" Text="Show All" Event="OnShowAllChecked" runat="server" />
<wx:Button id="btRefresh" Text="Refresh" Event="OnShowAllChecked" runat="server" /></p>
<wx:UserControlContainer id="uccStatusGrids" runat="server" />
</form></body></html>
