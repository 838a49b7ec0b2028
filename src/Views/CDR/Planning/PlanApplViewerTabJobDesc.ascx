<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerTabJobDesc" %>
<p><label>Work type</label><wx:EditBox id="ebWorkType" Bind="PlanningApplication.WorkType.Code" runat="server" /> <wx:EditBox id="ebWorkTypeDesc" Bind="PlanningApplication.WorkType.Description" runat="server" /></p>
<p><label>Occupancy type</label><wx:EditBox id="ebOccupancyType" Bind="PlanningApplication.OccupancyType.Code" runat="server" /></p>
<p><label>Square feet</label><wx:EditBox id="ebPlanningArea" Bind="PlanningApplication.BuildingArea" DataType="Decimal" runat="server" /></p>
<p><label>Application name</label><wx:EditBox id="ebApplicationName" Bind="PlanningApplication.ApplicationName" runat="server" /></p>
<p><label>Priority</label><wx:EditBox id="ebPriority" Bind="PlanningApplication.Priority.Code" runat="server" /></p>
<p><label>Number of plans</label><wx:EditBox id="ebNoOfPlans" Bind="PlanningApplication.NumberOfPlans" DataType="Integer" runat="server" /></p>
<p><label>Number of pages</label><wx:EditBox id="ebNoOfPages" Bind="PlanningApplication.NumberOfPages" DataType="Integer" runat="server" /></p>
<p><label>Declared valuation</label><wx:EditBox id="ebDeclaredValuation" Bind="PlanningApplication.DeclaredValuation" DataType="Decimal" runat="server" /></p>
<p><label>Actual valuation</label><wx:EditBox id="ebActualValuation" Bind="PlanningApplication.ActualValuation" DataType="Decimal" runat="server" /></p>
<p><label>Expires</label><wx:EditBox id="ebAPExpires" Bind="PlanningApplication.ExpireDateTime" DataType="Date" ReadOnly="true" runat="server" /></p>
<wx:GroupBox id="gbWorkDesc" Title="Job description" runat="server"><wx:HTMLComments id="htmlcWorkDesc" Bind="PlanningApplication.Comments" runat="server" /></wx:GroupBox>
<wx:Grid id="grParents" Caption="Parents" Bind="PlanningApplication.ParentRelationships" runat="server">
<wx:GridColumn id="gcParentKey" Bind="ParentChildRelationship.ParentChildRelationshipKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcParentNo" Bind="ParentChildRelationship.ParentApplication.ApplicationNumber" Header="Parent #" runat="server" />
</wx:Grid>
<wx:Grid id="grChildren" Caption="Children" Bind="PlanningApplication.ChildRelationships" runat="server">
<wx:GridColumn id="gcChildKey" Bind="ParentChildRelationship.ParentChildRelationshipKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcChildNo" Bind="ParentChildRelationship.ChildApplication.ApplicationNumber" Header="Child #" runat="server" />
</wx:Grid>
