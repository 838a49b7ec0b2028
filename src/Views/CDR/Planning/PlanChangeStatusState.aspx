<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanChangeStatusState" %>
<html><head><title>Change Application Status/ Milestone</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbChangeStateStatus" Title="Change Application Status/ Milestone" runat="server">
<wx:Button id="button1" Text="Save" Event="OnChangeStateStatusSave" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnChangeStateStatusCancel" runat="server" />
</wx:NavigationBar>
<wx:GroupBox id="GroupBox1" Title="Application" runat="server">
<p><wx:EditBox id="ebApNumber" Caption="Application #" Bind="PlanningApplication.ApplicationNumber" Enabled="false" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="GroupBox2" Title="New milestone and status" runat="server">
<p><wx:EditBox id="ebProcessStatus" Caption="Milestone" Bind="PlanningApplication.ProcessState.Code" Event="ProcessStatePopup" runat="server" /></p>
<p><wx:EditBox id="ebApplicationStatus" Caption="Status" Bind="PlanningApplication.PlanApplicationStatus.Code" Required="true" Event="OnRuleStatusSearch" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="GroupBox3" Title="Comments" runat="server">
<p><wx:HTMLComments id="HTMLStatusLogComments" Bind="StatusLog.Comments" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
