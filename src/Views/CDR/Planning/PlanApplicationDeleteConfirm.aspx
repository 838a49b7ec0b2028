<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanApplicationDeleteConfirm" %>
<html><head><title>Planning Application Delete Confirm</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="NavigationBar1" runat="server">
<wx:Button id="btnOK" Text="OK" Event="OnDeleteConfirmOK" runat="server" />
<wx:Button id="btnCancel" Text="Cancel" Event="OnDeleteConfirmCancel" runat="server" />
</wx:NavigationBar>
<wx:GroupBox id="GroupBox1" Title="Delete Planning Application" runat="server">
<p><wx:TextButton id="tbPlanDeleteConfirm" Text="Delete the application?" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
