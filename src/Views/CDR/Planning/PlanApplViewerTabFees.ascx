<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerTabFees" %>
<wx:Grid id="gDepositAccts" Caption="Deposits" Bind="PlanningApplication.Deposits" runat="server">
<wx:GridColumn id="gcDepositKey" Bind="FeeDeposit.FeeDepositKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcDepositDate" Bind="FeeDeposit.DepositDate" Header="Date" runat="server" />
<wx:GridColumn id="gcDepositAmount" Bind="FeeDeposit.Amount" Header="Amount" runat="server" />
</wx:Grid>
<wx:Button id="labelActFeesViewAllDepositsLink" Text="View All Deposits" Event="OnViewAllDeposits" runat="server" />
<wx:Button id="btnViewTransactions" Text="View Transactions" Event="OnViewTransactions" runat="server" />
