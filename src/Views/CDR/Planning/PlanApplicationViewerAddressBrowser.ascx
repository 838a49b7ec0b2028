<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p><label>Address</label><wx:Label id="lblSiteAddress" Bind="PlanningApplication.Address.FullAddress" runat="server" /></p>
