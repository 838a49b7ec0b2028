<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanApplicationViewerDetail" %>
<html><head><title>Application Detail</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<p><label>Detail</label><wx:Label id="lblDetailType" Bind="ApplicationDetail.ApplicationDetailType.Description" runat="server" /></p>
<wx:TabPane id="tpViewerDetail" runat="server">
<wx:TabPage id="tbDetail" Title="Detail" Src="/CDR/Planning/PlanApplicationViewerDetailsTab.ascx" runat="server" />
<wx:TabPage id="tbComment" Title="Comments" Src="/CDR/Planning/PlanApplicationViewerDetailCommentsTab.ascx" runat="server" />
</wx:TabPane>
<wx:NavigationBar id="nbDetail" runat="server">
<wx:Button id="btnSave" Text="Save" Event="OnSave" runat="server" />
<wx:Button id="btnSaveClose" Text="Save and Close" Event="OnClickSaveAndClose" runat="server" />
<wx:Button id="btnClose" Text="Close" Event="OnClose" runat="server" />
</wx:NavigationBar>
</form></body></html>
