<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerProjectEditor" %>
<html><head><title>Associated Project</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:GroupBox id="GroupBox1" Title="Project application" runat="server">
<p><wx:EditBox id="ebAppNo" Caption="Application #" Required="true" runat="server" /> <wx:Button id="button3" Text="Find" Event="ProjectApplicationsPopup" runat="server" /></p>
</wx:GroupBox>
<wx:Button id="button1" Text="Save" Event="OnProjectAppSave" runat="server" />
<wx:Button id="button2" Text="Close" Event="OnProjectClosed" runat="server" />
</form></body></html>
