<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanGroupPlanCopyConditions" %>
<html><head><title>Copy Planning Conditions</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbPlanWorkBenchEdit" Title="Copy Planning Conditions" runat="server"><h1>Copy Planning Conditions</h1></wx:NavigationBar>
<wx:Grid id="gTargets" Caption="Applications the conditions are copied to" Bind="PlanningApplications" runat="server">
  <wx:GridColumn id="gcTargetKey" Bind="PlanningApplication.PlanningApplicationKey" Key="true" HideAlways="true" runat="server" />
  <wx:GridColumn id="gcTargetNumber" Bind="PlanningApplication.ApplicationNumber" Header="Application #" runat="server" />
</wx:Grid>
<wx:GroupBox id="GroupBox1" Title="Conditions of the application to copy from" runat="server">
<p><wx:EditBox id="ebAppNo" Caption="Application number" Event="PlanApplicationsPopup" runat="server" />
<wx:Button id="btnShow" Text="Show Conditions" Event="OnApplicationChanged" runat="server" /></p>
<wx:Grid id="gPlanConds" Caption="Select the conditions to copy" Bind="PlanningConditions" runat="server">
  <wx:GridColumn id="gcKey" Bind="PlanningCondition.PlanningConditionKey" Key="true" HideAlways="true" runat="server" />
  <wx:GridColumn id="gcType" Bind="PlanningCondition.ConditionType.Description" Header="Condition" runat="server" />
  <wx:GridColumn id="gcComments" Bind="PlanningCondition.Comments" Header="Comments" DataType="Html" runat="server" />
  <wx:GridColumn id="gcApproved" Bind="PlanningCondition.IsApproved" Header="Approved" runat="server" />
</wx:Grid>
</wx:GroupBox>
<p><wx:Button id="btnCopy" Text="Copy" Event="OnCopyConditions" runat="server" />
<wx:Button id="btnClose" Text="Close" Event="OnCopyConditionsClose" runat="server" /></p>
</form></body></html>
