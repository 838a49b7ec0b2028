<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Reverse Last Payment</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbFeeReverse" Title="Reverse Last Payment" runat="server">
<wx:Button id="btSave" Text="Reverse" Event="OnReversePaymentSave" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnNavigationClose" runat="server" />
</wx:NavigationBar>
<p>Application #: <wx:Label id="lbApplicationNumber" Bind="PlanningApplication.ApplicationNumber" runat="server" /></p>
<wx:GroupBox id="gbPayment" Title="Payment to reverse" runat="server">
<p>Payment #: <wx:Label id="lbPaymentKey" Bind="FeePayment.PaymentKey" runat="server" /></p>
<p>Amount: <wx:Label id="lbAmount" Bind="FeePayment.Amount" runat="server" /></p>
<p>Method: <wx:Label id="lbPaymentMethod" Bind="FeePayment.PaymentMethod" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
