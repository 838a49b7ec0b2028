<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:AssetControl id="AssetControl1" runat="server" /><wx:Label id="lbAssetDisable" runat="server" />
