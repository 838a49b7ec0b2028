<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:Grid id="grBonds" Caption="Bonds" runat="server"><wx:GridColumn id="gcBondKey" Header="Bond #" runat="server" /></wx:Grid>
