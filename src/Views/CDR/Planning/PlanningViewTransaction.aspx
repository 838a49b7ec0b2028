<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Planning</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbTransactions" Title="Transactions" runat="server" />
<p>Application #: <wx:Label id="lbApplicationNumber" Bind="PlanningApplication.ApplicationNumber" runat="server" /></p>
<wx:Grid id="gFeeTransactions" Caption="Transactions" Bind="PlanningApplication.FeeTransactions" runat="server">
<wx:GridColumn id="gcTransactionKey" Bind="FeeTransaction.FeeTransactionKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcDate" Bind="FeeTransaction.TransactionDate" Header="Date" runat="server" />
<wx:GridColumn id="gcType" Bind="FeeTransaction.TransactionType" Header="Type" runat="server" />
<wx:GridColumn id="gcDescription" Bind="FeeTransaction.Description" Header="Description" runat="server" />
<wx:GridColumn id="gcReceipt" Bind="FeeTransaction.Receipt" Header="Receipt" runat="server" />
<wx:GridColumn id="gcAmount" Bind="FeeTransaction.Amount" Header="Amount" runat="server" />
</wx:Grid>
<p><wx:Button id="btnClose" Text="Close" Event="OnNavigationClose" runat="server" /></p>
</form></body></html>
