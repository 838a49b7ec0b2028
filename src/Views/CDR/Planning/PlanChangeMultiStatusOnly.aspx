<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanChangeMultiStatusOnly" %>
<html><head><title>Change Application Status</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="NBBldgChangeMultiStatusOnly" Title="Change Status of the selected applications" runat="server">
<wx:Button id="button1" Text="Save" Event="OnChangeStateStatusSave" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnChangeStateStatusCancel" runat="server" />
</wx:NavigationBar>
<wx:GroupBox id="GroupBox1" Title="The applications are of different types: only their status changes" runat="server">
<p><wx:EditBox id="ebApplicationStatus" Caption="Status" Bind="PlanningApplication.PlanApplicationStatus.Code" Event="OnRuleStatusSearch" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="GroupBox3" Title="Comments" runat="server">
<p><wx:HTMLComments id="HTMLStatusLogComments" Bind="StatusLog.Comments" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
