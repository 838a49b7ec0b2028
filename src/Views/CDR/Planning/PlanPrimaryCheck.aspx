<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanPrimaryCheck" %>
<html><head><title>Primary Applicant Confirmation</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="NavigationBar1" Title="Primary Applicant Confirmation" runat="server" />
<wx:GroupBox id="GroupBox1" Title="Primary applicant" runat="server">
<p><asp:Label id="Label1" Text="This application already has a primary applicant. Make this applicant the primary applicant instead?" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="button1" Text="Yes" Event="OnPrimaryCheckYesClick" runat="server" />
<wx:Button id="button2" Text="No" Event="OnPrimaryCheckNoClick" runat="server" /></p>
</form></body></html>
