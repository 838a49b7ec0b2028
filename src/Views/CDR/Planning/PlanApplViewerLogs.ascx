<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerLogs" %>
<wx:GroupBox id="gbLog" Title="Event log" runat="server">
<wx:Grid id="gEventLog" Bind="PlanningApplication.EventLogs" Event="OnEventLogRowChange" EventText="Change" runat="server">
<wx:GridColumn id="gcApplicationLogKey" Bind="Log.LogKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcLogType" Bind="Log.LogType" Header="Type" runat="server" />
<wx:GridColumn id="gcLogFrom" Bind="Log.FromDateTime" Header="From" runat="server" />
<wx:GridColumn id="gcLogTo" Bind="Log.ToDateTime" Header="To" runat="server" />
<wx:GridColumn id="gdTotalTime" Bind="Log.TotalTime" Header="Total time" runat="server" />
<wx:GridColumn id="gcLogStartedBy" Bind="Log.StartedBy" Header="Started by" runat="server" />
<wx:GridColumn id="gcLogComments" Bind="Log.Comments" Header="Comments" runat="server" />
</wx:Grid>
<wx:Button id="btnEventLogAdd" Text="Add Event Log Entry" Event="OnEventLogRowAdd" runat="server" />
</wx:GroupBox>
<wx:GroupBox id="gbStatus" Title="Status log" runat="server"><wx:Grid id="gStatus" Bind="PlanningApplication.StatusLogs" runat="server">
<wx:GridColumn id="gcStatusDate" Bind="StatusLog.DateChanged" Header="Date" runat="server" />
<wx:GridColumn id="gcMilestoneFrom" Bind="StatusLog.MilestoneFrom" Header="Milestone from" runat="server" />
<wx:GridColumn id="gcMilestoneTo" Bind="StatusLog.MilestoneTo" Header="Milestone to" runat="server" />
<wx:GridColumn id="gcStatusFrom" Bind="StatusLog.StatusFrom" Header="Status from" runat="server" />
<wx:GridColumn id="gcStatusCode" Bind="StatusLog.StatusTo" Header="Status" runat="server" />
<wx:GridColumn id="gcStatusUser" Bind="StatusLog.UserName" Header="User" runat="server" />
<wx:GridColumn id="gcStatusComments" Bind="StatusLog.Comments" Header="Comments" runat="server" />
</wx:Grid></wx:GroupBox>
