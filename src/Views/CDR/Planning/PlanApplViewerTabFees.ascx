<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerTabFees" %>
<wx:GroupBox id="gbFeeBalances" Title="Fee balances" runat="server">
<p><wx:EditBox id="ebUnpaidFees" Caption="Unpaid fees" Bind="PlanningApplication.UnpaidFees" ReadOnly="true" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="labelActFeesCreateFeeLink" Text="Create Fee" Event="OnFeeAddRow" runat="server" />
<wx:Button id="labelActFeesPayFeesLink" Text="Pay Fees" Event="OnPayFees" runat="server" />
<wx:Button id="labelReverseLastPaymentLink" Text="Reverse Last Payment" Event="OnReverseLastPayment" runat="server" /></p>
<wx:Grid id="gFees" Caption="Fees" Bind="PlanningApplication.Fees" runat="server">
<wx:GridColumn id="gcFeeKey" Bind="PlanningFee.PlanningFeeKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcFeeDesc" Bind="PlanningFee.FeeCode.Description" Header="Fee" runat="server" />
<wx:GridColumn id="gcAmount" Bind="PlanningFee.Amount" Header="Amount" runat="server" />
<wx:GridColumn id="gcFeeStatus" Bind="PlanningFee.Status" Header="Status" runat="server" />
</wx:Grid>
<wx:Grid id="gFeePayments" Caption="Payments" Bind="PlanningApplication.Application.FeePayments" runat="server">
<wx:GridColumn id="gcFeePaymentKey" Bind="FeePayment.PaymentKey" Key="true" Header="Payment #" runat="server" />
<wx:GridColumn id="gcPaymentMethod" Bind="FeePayment.PaymentMethod" Header="Method" runat="server" />
<wx:GridColumn id="gcPaymentAmount" Bind="FeePayment.Amount" Header="Amount" runat="server" />
<wx:GridColumn id="gcPaymentStatus" Bind="FeePayment.PaymentStatus" Header="Status" runat="server" />
</wx:Grid>
<wx:Grid id="gFeeTransactions" Caption="Transactions" Bind="PlanningApplication.FeeTransactions" runat="server">
<wx:GridColumn id="gcTranNo" Bind="FeeTransaction.FeeTransactionKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcTranDateTime" Bind="FeeTransaction.TransactionDate" Header="Date" runat="server" />
<wx:GridColumn id="gcFeeDescription" Bind="FeeTransaction.Description" Header="Fee" runat="server" />
<wx:GridColumn id="gcTranType" Bind="FeeTransaction.TransactionType" Header="Type" runat="server" />
<wx:GridColumn id="gcTranAmt" Bind="FeeTransaction.Amount" Header="Amount" runat="server" />
<wx:GridColumn id="gcPaymentKey" Bind="FeeTransaction.PaymentKey" Header="Payment #" runat="server" />
</wx:Grid>
<wx:Grid id="gDepositAccts" Caption="Deposits" Bind="PlanningApplication.Deposits" runat="server">
<wx:GridColumn id="gcDepositKey" Bind="FeeDeposit.FeeDepositKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcDepositDate" Bind="FeeDeposit.DepositDate" Header="Date" runat="server" />
<wx:GridColumn id="gcDepositAmount" Bind="FeeDeposit.Amount" Header="Amount" runat="server" />
</wx:Grid>
<wx:Button id="labelActFeesViewAllDepositsLink" Text="View All Deposits" Event="OnViewAllDeposits" runat="server" />
<wx:Button id="btnViewTransactions" Text="View Transactions" Event="OnViewTransactions" runat="server" />
