<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.StartPlanErrors" %>
<html><head><title>Planning Application Errors</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<p>The application cannot be saved:</p>
<wx:Grid id="gdErrors" runat="server">
<wx:GridColumn id="colKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="colError" Header="Error" runat="server" />
<wx:GridColumn id="colDescription" Header="Description" runat="server" />
</wx:Grid>
<p><wx:Button id="btnClose" Text="Close" Event="CloseModalView" runat="server" /></p>
</form></body></html>
