<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:Grid id="gInspections" Caption="Inspections" Bind="PlanningApplication.Inspections" runat="server">
<wx:GridColumn id="gcInspectionKey" Bind="Inspection.InspectionKey" Key="true" runat="server" Header="Inspection #" />
</wx:Grid>
<wx:Button id="lbRecordInspectionResults" Text="Record Inspection Results" Event="OnRecordInspectionResults" runat="server" />
