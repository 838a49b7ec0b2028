<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!-- Stand-in for the Welririx host's Record Review Results screen (see README.md): it embeds the conditions of the application. -->
<html><head><title>Record review results</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h1>Record review results</h1>
<p><wx:EditBox id="ebApplicationNumber" Caption="Planning application #" runat="server" />
<wx:Button id="btnLoad" Text="Load" Event="OnLoadApplication" runat="server" /></p>
<wx:UserControlContainer id="uccConditions" runat="server" />
</form></body></html>
