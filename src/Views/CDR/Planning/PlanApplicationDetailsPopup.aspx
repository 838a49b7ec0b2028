<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Add Detail</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbDetailTypes" Title="Add Detail" runat="server">
<wx:Button id="btSelect" Text="Add Selected" Event="OnDetailTypeSelect" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnDetailTypeCancel" runat="server" />
</wx:NavigationBar>
<wx:Grid id="gDetailTypes" Caption="Details of the application's type" Bind="ApplicationDetailTypes" Event="OnDetailTypeSelect" EventText="Add" runat="server">
<wx:GridColumn id="gcKey" Bind="ApplicationDetailType.ApplicationDetailTypeKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcDescription" Bind="ApplicationDetailType.Description" Header="Detail" runat="server" />
</wx:Grid>
</form></body></html>
