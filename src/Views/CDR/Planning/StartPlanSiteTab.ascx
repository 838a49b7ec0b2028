<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.StartPlanSiteTab" %>
<wx:GroupBox id="gbSites" Title="Primary site" runat="server">
<p><wx:DropDownBox id="ddbSiteType" Caption="Site type" Event="OnSelectSiteRule" runat="server">
<wx:DropDownItem id="ddiAddress" Value="address" Text="Address" runat="server" />
<wx:DropDownItem id="ddiParcel" Value="parcel" Text="Parcel" runat="server" />
<wx:DropDownItem id="ddiProperty" Value="property" Text="Property" runat="server" />
</wx:DropDownBox> <wx:Button id="btnSiteType" Text="Change site type" Event="OnSelectSiteRule" runat="server" /></p>
<wx:UserControlContainer id="ctlInfo" runat="server" />
</wx:GroupBox>
<wx:GroupBox id="gbAssociatedSites" Title="Associated sites" runat="server">
<wx:Grid id="grAssocProp" Bind="PlanningApplication.AssociatedProperties" runat="server">
<wx:GridColumn id="gcPropKey" Bind="AssociatedProperty.AssociatedPropertyKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcAssocType" Bind="AssociatedProperty.Type" Header="Type" runat="server" />
<wx:GridColumn id="gcDescript" Bind="AssociatedProperty.Address.FullAddress" Header="Site" runat="server" />
</wx:Grid>
</wx:GroupBox>
