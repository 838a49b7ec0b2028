<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:Grid id="gInspections" Caption="Inspections" Bind="PlanningApplication.Inspections" runat="server">
<wx:GridColumn id="gcInspectionKey" Bind="InspectionKey" Key="true" Header="Inspection #" runat="server" />
<wx:GridColumn id="gcInspectionType" Bind="TypeCode" Header="Type" runat="server" />
<wx:GridColumn id="gcInspectionDate" Bind="ScheduledDate" Header="Date" runat="server" />
<wx:GridColumn id="gcInspectionResult" Bind="ResultCode" Header="Result" runat="server" />
</wx:Grid>
<wx:Button id="lbRecordInspectionResults" Text="Record Inspection Results" Event="OnRecordInspectionResults" runat="server" />
