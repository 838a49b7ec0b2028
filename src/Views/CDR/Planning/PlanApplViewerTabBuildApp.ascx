<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:Grid id="grBldgApps" Caption="Building applications" runat="server"><wx:GridColumn id="gcBldgKey" Header="Link #" Key="true" runat="server" /></wx:Grid>
<wx:Button id="btnBuildingAdd" Text="Add Building Application" Event="OnBuildingAdd" runat="server" />
