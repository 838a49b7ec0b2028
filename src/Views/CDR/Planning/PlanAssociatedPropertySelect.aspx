<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanAssociatedPropertySelect" %>
<html><head><title>Associated Site</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="Navigationbar1" Title="Select an Associated Site" runat="server" />
<wx:GroupBox id="GroupBox1" Title="Site" runat="server">
<p><wx:DropDownBox id="ddbSiteType" Caption="Site type" runat="server">
<wx:DropDownItem id="ddiAddress" Value="address" Text="Address" runat="server" />
<wx:DropDownItem id="ddiParcel" Value="parcel" Text="Parcel" runat="server" />
<wx:DropDownItem id="ddiProperty" Value="property" Text="Property" runat="server" />
</wx:DropDownBox>
<wx:Button id="btnSiteType" Text="Change site type" Event="OnSelectSiteTypeRule" runat="server" /></p>
<wx:UserControlContainer id="ctlInfo" runat="server" />
<p><wx:EditBox id="ebRelationship" Caption="Relationship" Bind="AssociatedProperty.SiteRelationship.Code" runat="server" />
<wx:EditBox id="ebStatus" Caption="Status" Bind="AssociatedProperty.SiteStatus.Code" runat="server" /></p>
<p><wx:EditBox id="ebStart" Caption="Start" DataType="Date" Bind="AssociatedProperty.StartDateTime" runat="server" />
<wx:EditBox id="ebEnd" Caption="End" DataType="Date" Bind="AssociatedProperty.EndDateTime" runat="server" /></p>
<p><wx:Label id="labelComments" Text="Comments" runat="server" /><br>
<wx:HTMLComments id="htmlComments" Bind="AssociatedProperty.Comments" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="button1" Text="Select" Event="OnSiteSelect" runat="server" />
<wx:Button id="button2" Text="Close" Event="OnSiteClosed" runat="server" /></p>
</form></body></html>
