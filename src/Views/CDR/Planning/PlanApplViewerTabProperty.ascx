<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerTabProperty" %>
<wx:GroupBox id="gbProperty" Title="Primary site" runat="server">
<p><label>Address</label><wx:Label id="lblAddress" Bind="PlanningApplication.Address.FullAddress" runat="server" /></p>
<p><label>Parcel</label><wx:Label id="lblParcel" Bind="PlanningApplication.Parcel.ParcelID" runat="server" />
<label>Property</label><wx:Label id="lblProperty" Bind="PlanningApplication.Property.PropertyID" runat="server" /></p>
<p><label>Location</label><wx:Label id="lblLocation" Bind="PlanningApplication.Location" runat="server" /></p>
</wx:GroupBox>
<wx:Grid id="grAssocProp" Caption="Associated sites" Bind="PlanningApplication.AssociatedProperties" runat="server">
<wx:GridColumn id="gcAssocKey" Bind="AssociatedProperty.AssociatedPropertyKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcAssocType" Bind="AssociatedProperty.Type" Header="Type" runat="server" />
<wx:GridColumn id="gcAssocAddress" Bind="AssociatedProperty.Address.FullAddress" Header="Address" runat="server" />
<wx:GridColumn id="gcAssocParcel" Bind="AssociatedProperty.Parcel.ParcelID" Header="Parcel" runat="server" />
<wx:GridColumn id="gcAssocProperty" Bind="AssociatedProperty.Property.PropertyID" Header="Property" runat="server" />
<wx:GridColumn id="gcAssocLinked" Bind="AssociatedProperty.isLinkedLocation" Header="Linked" runat="server" />
</wx:Grid>
<wx:Button id="btnAssocAdd" Text="Add Site" Event="OnAssocPropAdd" runat="server" />
<wx:Button id="btnChangeSite" Text="Change Site/Property" Event="OnChangeSitePropertyInfo" runat="server" />
