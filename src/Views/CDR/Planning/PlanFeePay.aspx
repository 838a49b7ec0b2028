<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Pay Fees</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbFeePay" Title="Pay Fees" runat="server">
<wx:Button id="btSave" Text="Pay" Event="OnPayFeesSave" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnNavigationClose" runat="server" />
</wx:NavigationBar>
<p>Application #: <wx:Label id="lbApplicationNumber" Bind="PlanningApplication.ApplicationNumber" runat="server" />,
unpaid fees: <wx:Label id="lbUnpaidFees" Bind="PlanningApplication.UnpaidFees" runat="server" /></p>
<wx:Grid id="gFees" Caption="Fees" Bind="PlanningApplication.Fees" runat="server">
<wx:GridColumn id="gcFeeKey" Bind="PlanningFee.PlanningFeeKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcFeeDesc" Bind="PlanningFee.FeeCode.Description" Header="Fee" runat="server" />
<wx:GridColumn id="gcAmount" Bind="PlanningFee.Amount" Header="Amount" runat="server" />
<wx:GridColumn id="gcFeeStatus" Bind="PlanningFee.Status" Header="Status" runat="server" />
</wx:Grid>
<wx:GroupBox id="gbPayment" Title="Payment" runat="server">
<p><wx:EditBox id="ebAmount" Caption="Amount" DataType="Decimal" Required="true" Bind="FeePayment.Amount" runat="server" /></p>
<p><wx:DropDownBox id="ddbPaymentMethod" Caption="Method" Bind="FeePayment.PaymentMethod" runat="server">
  <wx:DropDownItem Value="Cash" Text="Cash" runat="server" />
  <wx:DropDownItem Value="Cheque" Text="Cheque" runat="server" />
  <wx:DropDownItem Value="Card" Text="Card" runat="server" />
</wx:DropDownBox></p>
<p><wx:EditBox id="ebReceiptNumber" Caption="Receipt number" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
