<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!-- Stand-in for the Welririx host (see README.md): shows an applet whose view is a user control. -->
<html><head><title>Planning</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server"><wx:UserControlContainer id="wxView" runat="server" /></form></body></html>
