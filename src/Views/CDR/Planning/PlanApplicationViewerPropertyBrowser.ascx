<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p><label>Property</label><wx:Label id="lblSiteProperty" Bind="PlanningApplication.Property.PropertyID" runat="server" /></p>
