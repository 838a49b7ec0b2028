<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Delete Link</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<p>The link passed planning conditions on. Delete it?</p>
<wx:Button id="btnOK" Text="OK" Event="OnLinkDeleteConfirmOK" runat="server" />
<wx:Button id="btnCancel" Text="Cancel" Event="OnLinkDeleteConfirmCancel" runat="server" />
</form></body></html>
