<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Create Fee</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbFeeCreate" Title="Create Fee" runat="server">
<wx:Button id="btSave" Text="Save" Event="OnFeeCreateSave" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnNavigationClose" runat="server" />
</wx:NavigationBar>
<p>Application #: <wx:Label id="lbApplicationNumber" Bind="PlanningApplication.ApplicationNumber" runat="server" /></p>
<wx:GroupBox id="gbFee" Title="Fee" runat="server">
<p><wx:DropDownBox id="ddbFeeCode" Caption="Fee code" Bind="PlanningFee.FeeCode.Code" runat="server">
  <wx:DropDownItem Value="" Text="---" runat="server" />
  <wx:DropDownItem Value="APPL" Text="Application fee" runat="server" />
  <wx:DropDownItem Value="HEAR" Text="Public hearing fee" runat="server" />
  <wx:DropDownItem Value="ADVERT" Text="Advertising fee" runat="server" />
  <wx:DropDownItem Value="SITEVISIT" Text="Site visit fee" runat="server" />
</wx:DropDownBox></p>
<p><wx:EditBox id="ebAmount" Caption="Amount" DataType="Decimal" Required="true" Bind="PlanningFee.Amount" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
