<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:Grid id="gdApplication" Caption="Applications the group add created" Bind="LinkedApplications" runat="server">
  <wx:GridColumn id="gcApProdKey" Bind="ApplicationRelatedLink.ApplicationKey" Header="Application key" Key="true" runat="server" />
  <wx:GridColumn id="gcFamilyEnum" Bind="ApplicationRelatedLink.CDRProductFamily" Header="Product" runat="server" />
</wx:Grid>
