<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:Grid id="gConditions" Caption="Conditions" Bind="PlanningApplication.Conditions" Event="OnConditionChange" EventText="Change" DeleteEvent="OnConditionDelete" runat="server">
<wx:GridColumn id="gcConditionKey" Bind="Condition.ConditionKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcConditionType" Bind="Condition.ConditionType.Code" Header="Type" runat="server" />
<wx:GridColumn id="gcApprovalCode" Bind="Condition.ApprovalCode.Code" Header="Approval" runat="server" />
<wx:GridColumn id="gcComments" Bind="Condition.Comments" Header="Comments" DataType="Html" runat="server" />
</wx:Grid>
<wx:Button id="btnConditionAdd" Text="Add Condition" Event="OnConditionAdd" runat="server" />
<wx:Label id="lbApprove" runat="server" /><wx:Button id="btnApprove" Text="Approve Selected" Event="OnMultiCondApprv" runat="server" />
