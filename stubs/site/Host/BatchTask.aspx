<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!-- Stand-in for the Welririx host's batch-task set-up screen (see README.md). -->
<html><head><title>Batch task set-up</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h1>Batch task set-up</h1>
<wx:GroupBox id="gbTask" Title="Task" runat="server">
<p><wx:EditBox id="ebTask" Caption="Task applet" Columns="60" runat="server" /></p>
<p><wx:HTMLComments id="ebConfig" Caption="Configuration (XML)" runat="server" /></p>
<p><wx:Button id="btnLoad" Text="Load task" Event="OnLoadTask" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="gbSettings" Title="Task settings" runat="server">
<wx:UserControlContainer id="uccTask" runat="server" />
</wx:GroupBox>
<p><wx:Button id="btnValidate" Text="Validate" Event="OnValidate" runat="server" /></p>
<p><wx:Label id="lblConfig" runat="server" /></p>
</form></body></html>
