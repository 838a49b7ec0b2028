<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Remove From Group</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h1>Remove From Group</h1>
<p>Application <wx:Label id="lblApNumber" Bind="PlanningApplication.ApplicationNumber" runat="server" /></p>
<wx:GroupBox id="gbGroups" Title="Groups of the application: select the ones to leave" runat="server">
<wx:Grid id="gApplicationGroups" Bind="PlanningApplication.Application.ApplicationGroupLinks" runat="server">
  <wx:GridColumn id="gcGroupKey" Bind="ApplicationGroup.ApplicationGroupKey" Header="Key" Key="true" runat="server" />
  <wx:GridColumn id="gcGroupName" Bind="ApplicationGroup.ApplicationGroupName" Header="Group" runat="server" />
</wx:Grid>
</wx:GroupBox>
<p><wx:Button id="btnRemove" Text="Remove From Group" Event="OnRemoveFromApplicationGroup" runat="server" /></p>
</form></body></html>
