<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!-- Stand-in for the host's common applicant check (see README.md): a new responsible account holder. -->
<html><head><title>Responsible Account Holder</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h1>Responsible Account Holder</h1>
<p>The application already has a responsible account holder. Make this applicant the responsible account holder instead?</p>
<p><wx:Button id="btnYes" Text="Yes" Event="OnRespAccountCheckYesClick" runat="server" />
<wx:Button id="btnNo" Text="No" Event="OnRespAccountCheckNoClick" runat="server" /></p>
</form></body></html>
