<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:Grid id="gConditions" Caption="Conditions" Bind="PlanningApplication.Conditions" Event="OnConditionChange" EventText="Change" DeleteEvent="OnConditionDelete" runat="server">
<wx:GridColumn id="gcConditionKey" Bind="Condition.ConditionKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcConditionType" Bind="Condition.ConditionType.Code" Header="Type" runat="server" />
<wx:GridColumn id="gcApprovalCode" Bind="Condition.ApprovalCode.Code" Header="Approval" runat="server" />
<wx:GridColumn id="gcComments" Bind="Condition.Comments" Header="Comments" DataType="Html" runat="server" />
</wx:Grid>
<wx:Button id="btnConditionAdd" Text="Add Condition" Event="OnConditionAdd" runat="server" />
<wx:Label id="lbApprove" runat="server" /><wx:Button id="btnApprove" Text="Approve Selected" Event="OnMultiCondApprv" runat="server" />
<wx:Grid id="gPlanConds" Caption="Planning conditions" Bind="PlanningApplication.PlanningConditions" Event="OnPlanCondUpdate" EventText="Edit" DeleteEvent="OnPlanCondDelete" runat="server">
<wx:GridColumn id="gcKey" Bind="PlanningCondition.PlanningConditionKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcPlanCondType" Bind="PlanningCondition.ConditionType.Code" Header="Type" runat="server" />
<wx:GridColumn id="gcPlanCondStatus" Bind="PlanningCondition.Status.Code" Header="Status" runat="server" />
<wx:GridColumn id="gcPlanCondText" Bind="PlanningCondition.Comments" Header="Condition" runat="server" />
</wx:Grid>
<wx:Button id="btnPlanCondAdd" Text="Add Planning Conditions" Event="OnPlanCondAdd" runat="server" />
<wx:Button id="lbPlCondStatus" Text="Change Status of Selected" Event="ChangePlCondStatus" runat="server" />
