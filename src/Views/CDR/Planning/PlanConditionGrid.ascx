<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanConditionGrid" %>
<wx:GroupBox id="gbConditions" Title="Conditions" runat="server">
<wx:Grid id="gConditions" Bind="PlanningApplication.Conditions" Event="OnConditionChange" EventText="Change" DeleteEvent="OnConditionDelete" runat="server">
<wx:GridColumn id="gcConditionKey" Bind="Condition.ConditionKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcType" Bind="Condition.ConditionType.Code" Header="Type" runat="server" />
<wx:GridColumn id="gcTypeDesc" Bind="Condition.ConditionType.Description" Header="Description" runat="server" />
<wx:GridColumn id="gcApproval" Bind="Condition.ApprovalCode.Code" Header="Approval" runat="server" />
<wx:GridColumn id="gcApprovedBy" Bind="Condition.ApprovedBy.EmployeeID" Header="Approved by" runat="server" />
<wx:GridColumn id="gcApproved" Bind="Condition.ApprovedDateTime" Header="Approved" runat="server" />
<wx:GridColumn id="gcAssignedTo" Bind="Condition.AssignedTo.EmployeeID" Header="Assigned to" runat="server" />
<wx:GridColumn id="gcComments" Bind="Condition.Comments" Header="Comments" DataType="Html" runat="server" />
</wx:Grid>
<p><wx:Button id="btAdd" Text="Add condition" Event="OnConditionAdd" runat="server" /></p>
</wx:GroupBox>
