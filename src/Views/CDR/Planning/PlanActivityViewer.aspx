<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>View</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbActivityViewer" runat="server"><h1><wx:Label id="lblKind" runat="server" /> <wx:Label id="lblKey" Bind="PlanActivity.Key" runat="server" /></h1>
<wx:Button id="btClose" Text="Close" Event="OnActivityClose" runat="server" /></wx:NavigationBar>
<wx:GroupBox id="gbActivity" Title="Details" runat="server">
<p><wx:EditBox id="ebTypeCode" Caption="Type" Bind="PlanActivity.TypeCode" Enabled="false" runat="server" />
<wx:EditBox id="ebScheduledDate" Caption="Date" Bind="PlanActivity.ScheduledDate" Enabled="false" runat="server" /></p>
<p><wx:HTMLComments id="hcComments" Caption="Comments" Bind="PlanActivity.Comments" Enabled="false" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="gbResult" Title="Result" runat="server">
<p><wx:EditBox id="ebResultCode" Caption="Result" Bind="PlanActivity.ResultCode" Enabled="false" runat="server" />
<wx:EditBox id="ebResultDate" Caption="Date" Bind="PlanActivity.ResultDate" Enabled="false" runat="server" /></p>
<p><wx:HTMLComments id="hcResultComments" Caption="Comments" Bind="PlanActivity.ResultComments" Enabled="false" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
