<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:Grid id="gFeePayments" Caption="Payments" runat="server"><wx:GridColumn id="gcPaymentKey" Header="Payment #" runat="server" /></wx:Grid>
