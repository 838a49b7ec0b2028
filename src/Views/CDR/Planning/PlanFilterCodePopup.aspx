<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Codes</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h2><wx:Label id="lblCriteria" runat="server" /></h2>
<wx:Grid id="gdCodes" Caption="Codes" Event="OnSelect" EventText="Select" runat="server">
<wx:GridColumn id="gcCode" Bind="FilterCode.Code" Header="Code" Key="true" runat="server" />
<wx:GridColumn id="gcDescription" Bind="FilterCode.Description" Header="Description" runat="server" />
</wx:Grid>
<p><wx:Button id="btnSelect" Text="Select" Event="OnSelect" runat="server" />
<wx:Button id="btnCancel" Text="Cancel" Event="OnCancel" runat="server" /></p>
</form></body></html>
