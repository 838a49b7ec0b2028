<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanCondition" %>
<html><head><title>Planning</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="NBBldgConditions" Title="Condition" runat="server">
<wx:Button id="btSave" Text="Save" Event="OnConditionSave" runat="server" />
<wx:Button id="btSaveClose" Text="Save and close" Event="OnConditionSaveClose" runat="server" />
<wx:Button id="btClose" Text="Close" Event="OnCloseCondition" runat="server" />
</wx:NavigationBar>
<wx:GroupBox id="GroupBox5" Title="Condition" runat="server">
<p><wx:EditBox id="ebConditionType" Caption="Condition type" Bind="Condition.ConditionType.Code" Required="true" Event="PlanConditionTypePopup" runat="server" /></p>
<p><wx:EditBox id="ebApproval" Caption="Approval code (MET, WAIV)" Bind="Condition.ApprovalCode.Code" runat="server" />
<wx:EditBox id="ebApprovedBy" Caption="Approved by" Bind="Condition.ApprovedBy.EmployeeID" runat="server" /></p>
<p><wx:EditBox id="ebAssignedTo" Caption="Assigned to" Bind="Condition.AssignedTo.EmployeeID" runat="server" /></p>
<p><wx:HTMLComments id="HTMLComments2" Caption="Comments" Bind="Condition.Comments" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
