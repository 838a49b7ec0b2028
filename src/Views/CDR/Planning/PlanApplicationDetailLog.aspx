<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanApplicationDetailLog" %>
<html><head><title>Application Detail Log</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:GroupBox id="GroupBox1" Title="Detail" runat="server">
<p><label>Detail</label><wx:EditBox id="ebDescription" Bind="Detail.ApplicationDetailType.Description" runat="server" /></p>
<wx:Grid id="gDetailsLog" runat="server">
<wx:GridColumn id="gridColumn1" Bind="ApplicationDetailLog.LogDateTime" Header="When" runat="server" />
<wx:GridColumn id="gridColumn2" Bind="ApplicationDetailLog.ChangedBy" Header="Who" runat="server" />
<wx:GridColumn id="gridColumn3" Bind="ApplicationDetailLog.Description" Header="What" runat="server" />
</wx:Grid>
</wx:GroupBox>
<wx:NavigationBar id="nbDetail" runat="server"><wx:Button id="btnClose" Text="Close" Event="CloseView" runat="server" /></wx:NavigationBar>
</form></body></html>
