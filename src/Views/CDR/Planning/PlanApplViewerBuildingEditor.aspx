<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerBuildingEditor" %>
<html><head><title>Associated Building</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:GroupBox id="GroupBox1" Title="Building application" runat="server">
<p><wx:EditBox id="ebAppNo" Caption="Application #" Required="true" runat="server" /> <wx:Button id="btnFind" Text="Find" Event="BuildingApplicationsPopup" runat="server" /></p>
</wx:GroupBox>
<wx:Button id="btnSave" Text="Save" Event="OnBuildingAppSave" runat="server" />
<wx:Button id="btnClose" Text="Close" Event="OnBuildingAppClosed" runat="server" />
</form></body></html>
