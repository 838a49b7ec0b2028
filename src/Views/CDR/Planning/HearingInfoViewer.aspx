<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Hearing</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbHearing" Title="Hearing" runat="server">
<wx:Button id="btClose" Text="Close" Event="OnNavigationClose" runat="server" />
</wx:NavigationBar>
<p>Application #: <wx:Label id="lbApplicationNumber" Bind="PlanningApplication.ApplicationNumber" runat="server" /></p>
<wx:GroupBox id="gbHearing" Title="Meeting or hearing" runat="server">
<p>Type: <wx:Label id="lbHearingType" Bind="PlanningHearing.HearingType" runat="server" /></p>
<p>Date and time: <wx:Label id="lbHearingDateTime" Bind="PlanningHearing.HearingDateTime" runat="server" /></p>
<p>Place: <wx:Label id="lbLocation" Bind="PlanningHearing.Location" runat="server" /></p>
<p>Comments: <wx:Label id="lbComments" Bind="PlanningHearing.Description" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
