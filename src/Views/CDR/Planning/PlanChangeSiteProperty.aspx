<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanChangeSiteProperty" %>
<html><head><title>Change Site/Property</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="NavigationBar1" Title="Change Site/Property" runat="server" />
<wx:GroupBox id="GroupBox1" Title="Primary site" runat="server">
<p><wx:EditBox id="APTypeEditBox" Caption="Application" Bind="PlanningApplication.ApplicationNumber" ReadOnly="true" runat="server" />
<wx:DropDownBox id="ddbSiteType" Caption="Site type" runat="server">
<wx:DropDownItem id="ddiAddress" Value="address" Text="Address" runat="server" />
<wx:DropDownItem id="ddiParcel" Value="parcel" Text="Parcel" runat="server" />
<wx:DropDownItem id="ddiProperty" Value="property" Text="Property" runat="server" />
</wx:DropDownBox>
<wx:Button id="btnSiteType" Text="Change site type" Event="OnSelectSiteRule" runat="server" /></p>
<wx:UserControlContainer id="ctlInfo" runat="server" />
<wx:UCCBindOverride id="uccPlanAddrBindOverride" runat="server" />
<wx:UserControlContainer id="UserControlContainer1" runat="server" />
<wx:Grid id="grLinkSite" Caption="Linked locations" Bind="PlanningApplication.LinkedSites" runat="server">
<wx:GridColumn id="gcLinkKey" Bind="AssociatedProperty.AssociatedPropertyKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcLinkSite" Bind="AssociatedProperty.SiteDescription" Header="Site" runat="server" />
</wx:Grid>
<wx:Grid id="gAddressesGrid" Visible="false" runat="server" />
</wx:GroupBox>
<wx:GroupBox id="gbAssocProp" Title="Associated sites" runat="server">
<wx:Grid id="grAssocProp" Bind="PlanningApplication.AssociatedSites" Event="OnAssocPropChange" EventText="Change" DeleteEvent="OnAssocPropDelete" runat="server">
<wx:GridColumn id="gcAssocKey" Bind="AssociatedProperty.AssociatedPropertyKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcAssocSite" Bind="AssociatedProperty.SiteDescription" Header="Site" runat="server" />
<wx:GridColumn id="gcAssocComments" Bind="AssociatedProperty.Comments" Header="Comments" runat="server" />
</wx:Grid>
<p><wx:Button id="btnAssocAdd" Text="Add associated site" Event="OnAssocPropAdd" runat="server" />
<wx:Button id="btFill" Text="Fill linked locations" Event="OnAddressPopupClosed" Visible="false" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="button1" Text="Save" Event="OnPlanChangeSitePropertySave" runat="server" />
<wx:Button id="btnCancel" Text="Cancel" Event="OnPlanChangeSitePropertyCancel" runat="server" /></p>
</form></body></html>
