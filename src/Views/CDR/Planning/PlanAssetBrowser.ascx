<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p><label>Asset</label><wx:Label id="lblSiteAsset" Bind="PlanningApplication.Asset.AssetKey" runat="server" /></p>
