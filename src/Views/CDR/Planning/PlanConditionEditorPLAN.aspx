<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Planning Condition</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbPlanCondition" Title="Planning Condition" runat="server">
<wx:Button id="btSave" Text="Save and Close" Event="OnPlanConditionSave" runat="server" />
<wx:Button id="btClose" Text="Close" Event="OnPlanConditionClose" runat="server" />
</wx:NavigationBar>
<wx:GroupBox id="gbPlanCondition" Title="Condition" runat="server">
<p><label>Type</label> <wx:Label id="lblConditionType" Bind="PlanningCondition.ConditionType.Code" runat="server" />
<label>Status</label> <wx:Label id="lblStatus" Bind="PlanningCondition.Status.Code" runat="server" /></p>
<p><wx:EditBox id="ebAssignedTo" Caption="Assigned to" Bind="PlanningCondition.AssignedTo.EmployeeID" runat="server" /></p>
<p><wx:HTMLComments id="hcConditionText" Caption="Condition text" Bind="PlanningCondition.Comments" Required="true" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
