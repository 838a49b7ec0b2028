<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanBulkStateChangeSearch" %>
<wx:NavigationBar id="nbPlanBulkStatusChange" Title="Bulk Change State" runat="server"><h1>Bulk Change State</h1></wx:NavigationBar>
<p><wx:SearchRange id="srAPNo" Caption="Application number from / to" Bind="PlanningApplication.ApplicationNumber" runat="server" /></p>
<p><wx:EditBox id="ebApplType" Caption="Application type" Bind="PlanningApplication.ApplicationType.ApplicationType" runat="server" />
<wx:EditBox id="ebWorkType" Caption="Work type" Bind="PlanningApplication.WorkType.Code" runat="server" /></p>
<p><wx:EditBox id="ebOccupancyType" Caption="Occupancy type" Bind="PlanningApplication.OccupancyType.Code" runat="server" />
<wx:EditBox id="ebPriority" Caption="Priority" Bind="PlanningApplication.Priority.Code" runat="server" /></p>
<p><wx:Button id="button1" Text="Search" Event="OnSearch" runat="server" />
<wx:MenuCommand id="mcChangeAPState" Text="Change Application State" Event="OnChangeAPState" runat="server" />
<wx:MenuCommand id="mcChangeAPStatus" Text="Change Application Status" Visible="false" runat="server" /></p>
<wx:SearchGridLayout id="RG" Title="Applications: select the ones to move" runat="server">
<wx:Grid id="gdSearch" runat="server">
  <wx:GridColumn id="gcKey" Bind="PlanningApplication.PlanningApplicationKey" Key="true" HideAlways="true" runat="server" />
  <wx:GridColumn id="gcApNumber" Bind="PlanningApplication.ApplicationNumber" Header="Application #" runat="server" />
  <wx:GridColumn id="gcApType" Bind="PlanningApplication.ApplicationType.ApplicationType" Header="Type" runat="server" />
  <wx:GridColumn id="gcWorkType" Bind="PlanningApplication.WorkType.Code" Header="Work type" runat="server" />
  <wx:GridColumn id="gcState" Bind="PlanningApplication.ProcessState.Description" Header="State" runat="server" />
  <wx:GridColumn id="gcStatus" Bind="PlanningApplication.PlanApplicationStatus.Code" Header="Status" runat="server" />
</wx:Grid>
</wx:SearchGridLayout>
