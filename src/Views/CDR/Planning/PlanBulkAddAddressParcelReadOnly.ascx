<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:Grid id="grPrimarySite" Caption="The source's primary site, copied to each" Bind="CopySiteProperties" runat="server">
  <wx:GridColumn id="gcSiteKey" Bind="AssociatedProperty.AssociatedPropertyKey" Key="true" HideAlways="true" runat="server" />
  <wx:GridColumn id="gcSiteType" Bind="AssociatedProperty.Type" Header="Site" runat="server" />
  <wx:GridColumn id="gcAddress" Bind="AssociatedProperty.Address.FullAddress" Header="Address" runat="server" />
  <wx:GridColumn id="gcParcel" Bind="AssociatedProperty.Parcel.ParcelID" Header="Parcel" runat="server" />
</wx:Grid>
