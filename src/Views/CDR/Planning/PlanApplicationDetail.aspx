<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Edit Detail</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbDetail" Title="Edit Detail" runat="server">
<wx:Button id="btSave" Text="Save and Close" Event="OnDetailSave" runat="server" />
<wx:Button id="btClose" Text="Close" Event="OnDetailClose" runat="server" />
</wx:NavigationBar>
<wx:Grid id="gDetails" Caption="Details of the application (the selected ones take the value)" Bind="PlanningApplication.ApplicationDetails" runat="server">
<wx:GridColumn id="gcKey" Bind="ApplicationDetail.ApplicationDetailKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcDescription" Bind="ApplicationDetail.ApplicationDetailType.Description" Header="Detail" runat="server" />
<wx:GridColumn id="gcValue" Bind="ApplicationDetail.Value" Header="Value" runat="server" />
</wx:Grid>
<p><wx:EditBox id="ebDetailValue" Caption="Value" Required="true" runat="server" /></p>
</form></body></html>
