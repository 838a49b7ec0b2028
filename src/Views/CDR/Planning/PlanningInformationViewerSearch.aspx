<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>View Planning Applications</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:GroupBox id="GBSearch" Title="Search" runat="server">
<p><label>Application #</label><wx:EditBox id="EBApplicationNumber" Bind="SearchApplication.ApplicationNumber" runat="server" />
<wx:Button id="btnFind" Text="Find" Event="OnApplicationNoPopup" runat="server" /></p>
<wx:Button id="btnSearch" Text="Search" Event="OnSearchApplications" runat="server" />
<wx:Button id="btnClear" Text="Clear" Event="OnClear" runat="server" />
</wx:GroupBox>
<wx:NavigationBar id="NBApplicationInformationViewer" runat="server">
<wx:Button id="btnViewPrev" Text="Previous" Event="OnViewPrevious" runat="server" />
<wx:Button id="btnViewNext" Text="Next" Event="OnViewNext" runat="server" />
</wx:NavigationBar>
<wx:UserControlContainer id="uccInformationSwap" Src="/CDR/Planning/PlanningInformationViewerBlank.ascx" runat="server" />
</form></body></html>
