<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanningApplicationStatus" %>
<html><head><title>Planning Application Status</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbApplicationStatus" Title="Planning Application Status" runat="server">
<wx:Button id="btClose" Text="Close" Event="OnAPStatusClose" runat="server" />
</wx:NavigationBar>
<wx:GroupBox id="GroupBox1" Title="Application" runat="server">
<p><wx:TextButton id="tbBeginMsg" Text="" runat="server" /> <wx:TextButton id="tbZoomMsg" Text="" runat="server" /> <wx:TextButton id="tbEndMsg" Text="" runat="server" /></p>
<p><wx:EditBox id="ebApNumber" Caption="Application #" Bind="PlanningApplication.ApplicationNumber" Enabled="false" runat="server" />
<wx:EditBox id="ebStatus" Caption="Status" Bind="PlanningApplication.PlanApplicationStatus.Code" Enabled="false" runat="server" />
<wx:EditBox id="ebProcessState" Caption="Milestone" Bind="PlanningApplication.ProcessState.Code" Enabled="false" runat="server" /></p>
<p><wx:HTMLComments id="HTMLProcessStateComments" Caption="Milestone comments" Bind="PlanningApplication.ProcessState.Comments" Enabled="false" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="btCheckStatus" Text="Check Status" Event="OnCheckApplicationStatus" runat="server" /></p>
</form></body></html>
