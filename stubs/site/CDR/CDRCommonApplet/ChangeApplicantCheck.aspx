<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!-- Stand-in for the host's common applicant check (see README.md): the applicant change also changes the account. -->
<html><head><title>Change Applicant</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h1>Change Applicant</h1>
<p>Changing the primary applicant also changes the account associated with the application. Continue?</p>
<p><wx:Button id="btnOk" Text="OK" Event="OnCheckApplicantOk" runat="server" />
<wx:Button id="btnCancel" Text="Cancel" Event="OnCheckApplicantCancel" runat="server" /></p>
</form></body></html>
