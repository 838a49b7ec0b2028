<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerTabStatus" %>
<wx:GroupBox id="gbProcStatus" Title="Status" runat="server">
<p><label>Application #</label><wx:EditBox id="ebAPNo" Bind="PlanningApplication.ApplicationNumber" runat="server" /></p>
<p><label>Status</label><wx:EditBox id="ebProcessStatus" Bind="PlanningApplication.PlanApplicationStatus.Code" runat="server" /></p>
<p><label>Milestone</label><wx:EditBox id="ebState" Bind="PlanningApplication.ProcessState.Code" runat="server" /></p>
<p><label>Expires</label><wx:EditBox id="ebExpireDttm" Bind="PlanningApplication.ExpireDateTime" DataType="Date" runat="server" /></p>
</wx:GroupBox>
<wx:Button id="btnViewer" Text="View the application" Event="OnPlanApplViewer" runat="server" />
