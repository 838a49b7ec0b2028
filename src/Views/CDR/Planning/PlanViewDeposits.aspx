<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanViewDeposits" %>
<html><head><title>Planning</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="NBPlanViewDeposits" Title="Deposits" runat="server" />
<p>Application #: <wx:Label id="lbApplicationNumber" Bind="PlanningApplication.ApplicationNumber" runat="server" /></p>
<wx:Grid id="gdDeposits" Caption="Deposits" Bind="PlanningApplication.Deposits" runat="server">
<wx:GridColumn id="gcDepositKey" Bind="FeeDeposit.FeeDepositKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcDepositDate" Bind="FeeDeposit.DepositDate" Header="Date" runat="server" />
<wx:GridColumn id="gcDescription" Bind="FeeDeposit.Description" Header="Description" runat="server" />
<wx:GridColumn id="gcAmount" Bind="FeeDeposit.Amount" Header="Amount" runat="server" />
<wx:GridColumn id="gcApplied" Bind="FeeDeposit.AmountApplied" Header="Applied" runat="server" />
<wx:GridColumn id="gcBalance" Bind="FeeDeposit.Balance" Header="Balance" runat="server" />
</wx:Grid>
<wx:Button id="btnClose" Text="Close" Event="OnNavigationClose" runat="server" />
</form></body></html>
