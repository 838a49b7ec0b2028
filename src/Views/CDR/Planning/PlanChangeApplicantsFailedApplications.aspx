<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanChangeApplicantsFailedApplications" %>
<html><head><title>Failed Applications</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbPlanChangeApplicants" Title="These applications could not be changed" runat="server" />
<wx:GroupBox id="GroupBox3" Title="Failed applications" runat="server">
<wx:EditBox id="ebApNumber" Visible="false" runat="server" />
<wx:Grid id="gApplicants" Bind="FailedApplications" runat="server">
<wx:GridColumn id="gcApplKey" Bind="PlanningApplication.PlanningApplicationKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcApplNumber" Bind="PlanningApplication.ApplicationNumber" Header="Application #" runat="server" />
<wx:GridColumn id="gcApplType" Bind="PlanningApplication.ApplicationType.ApplicationType" Header="Type" runat="server" />
</wx:Grid>
<wx:MenuCommand id="mcAddApplicant" Visible="false" runat="server" />
<wx:MenuCommand id="mcUpdateApplicant" Visible="false" runat="server" />
<wx:MenuCommand id="mcDeleteApplicant" Visible="false" runat="server" />
</wx:GroupBox>
<p><wx:Button id="button1" Text="Close" Event="OnCloseFailedApplications" runat="server" />
<wx:Button id="button2" Visible="false" runat="server" /><wx:Button id="button3" Visible="false" runat="server" /></p>
</form></body></html>
