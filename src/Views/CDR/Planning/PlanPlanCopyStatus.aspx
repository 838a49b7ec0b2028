<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanPlanCopyStatus" %>
<html><head><title>Plan Copy Status</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h1>Plan Copy Status</h1>
<wx:Grid id="gPlanCopy" Bind="PlanningApplication.PlanCopies" Event="OnLogHistory" EventText="Log" CanAdd="true" CanDelete="true" DeleteEvent="OnDeletePlanCopy" runat="server">
<wx:GridColumn id="PlanCopyKey" Bind="PlanCopyKey" Header="Key" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="CopyNumber" Bind="CopyNumber" Header="Copy #" runat="server" />
<wx:GridColumn id="CopyId" Bind="CopyId" Header="Copy ID" runat="server" />
<wx:GridColumn id="Version" Bind="Version" Header="Version" runat="server" />
<wx:GridColumn id="PlanCopyType" Bind="PlanCopyType.Code" Header="Type" runat="server" />
<wx:GridColumn id="CopyStatus" Bind="CopyStatusText" Header="Status" runat="server" />
<wx:GridColumn id="CopyStatusDateTime" Bind="CopyStatusDateTime" Header="Status date" runat="server" />
<wx:GridColumn id="CurrentLocation" Bind="CurrentLocation.Code" Header="Location" runat="server" />
<wx:GridColumn id="CurrentLocationDateTime" Bind="CurrentLocationDateTime" Header="At location since" runat="server" />
<wx:GridColumn id="gcLogHistory" Header="Log" HideAlways="true" runat="server" />
</wx:Grid>
<p><wx:Button id="button1" Text="Add copies" Event="OnAddPlanCopy" runat="server" /> <wx:Button id="button2" Text="Close" Event="OnClosePlanCopy" runat="server" /></p>
</form></body></html>
