<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanPlanCopyLog" %>
<html><head><title>Plan Copy Log</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h1>Plan Copy Log</h1>
<wx:Grid id="gPlanCopyLog" Bind="PlanCopyLog" runat="server">
<wx:GridColumn id="PlanCopyLogKey" Bind="PlanCopyLogKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="LogDateTime" Bind="LogDateTime" Header="When" runat="server" />
<wx:GridColumn id="Action" Bind="Action" Header="Change" runat="server" />
<wx:GridColumn id="CopyNumber" Bind="CopyNumber" Header="Copy #" runat="server" />
<wx:GridColumn id="CopyStatus" Bind="CopyStatus" Header="Status" runat="server" />
<wx:GridColumn id="CopyStatusDateTime" Bind="CopyStatusDateTime" Header="Status date" runat="server" />
<wx:GridColumn id="Location" Bind="Location" Header="Location" runat="server" />
<wx:GridColumn id="UserName" Bind="UserName" Header="By" runat="server" />
<wx:GridColumn id="Comments" Bind="Comments" Header="Comments" runat="server" />
</wx:Grid>
<p><wx:Button id="button1" Text="Close" Event="OnClosePlanCopyLog" runat="server" /></p>
</form></body></html>
