<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!-- Stand-in for another module's screen (see README.md) that embeds the Planning application information. -->
<html><head><title>Address</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h1>Address record (example host screen)</h1>
<p><wx:EditBox id="ebAddressKey" Caption="Address key" runat="server" /> <wx:Button id="btnAddress" Text="Show applications" Event="OnShowAddress" runat="server" /></p>
<p><wx:EditBox id="ebContractorID" Caption="Contractor ID" runat="server" /> <wx:Button id="btnContractor" Text="Show applications" Event="OnShowContractor" runat="server" /></p>
<wx:UserControlContainer id="uccInfo" runat="server" />
<p><wx:Button id="btnValidate" Text="Validate" Event="OnValidate" runat="server" /> <wx:Label id="lblResult" runat="server" /></p>
</form></body></html>
