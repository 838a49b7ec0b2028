<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerEventLogGridUpdate" %>
<html><head><title>Event Log</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="Form1" runat="server">
<wx:GroupBox id="GroupBox1" Title="Event log entry" runat="server">
<p><wx:EditBox id="ebLogType" Caption="Log type" Bind="EventLog.LogType" Required="true" runat="server" /></p>
<p><label>From</label><wx:EditBox id="ebLogFromDate" Bind="EventLog.FromDateTime" DataType="Date" runat="server" /></p>
<p><label>To</label><wx:EditBox id="ebLogToDate" Bind="EventLog.ToDateTime" DataType="Date" runat="server" /></p>
<p><label>Total time</label><wx:EditBox id="ebTotalTime" Bind="EventLog.TotalTime" DataType="Decimal" runat="server" /></p>
<p><label>Started by</label><wx:EditBox id="ebStartedBy" Bind="EventLog.StartedBy" runat="server" /></p>
<p><label>Stopped by</label><wx:EditBox id="ebStoppedBy" Bind="EventLog.StoppedBy" runat="server" /></p>
<p><label>Comments</label><wx:HTMLComments id="HTMLComments1" Bind="EventLog.Comments" runat="server" /></p>
</wx:GroupBox>
<wx:NavigationBar id="NavigationBar1" runat="server">
<wx:Button id="btnSave" Text="Save" Event="OnClickSaveEventLog" runat="server" />
<wx:Button id="btnCancel" Text="Cancel" Event="CloseModalView" runat="server" />
</wx:NavigationBar>
</form></body></html>
