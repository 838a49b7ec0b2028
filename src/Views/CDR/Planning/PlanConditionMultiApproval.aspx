<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanConditionMultiApproval" %>
<html><head><title>Planning</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="NBBldgConditions" Title="Approve Conditions" runat="server">
<wx:Button id="btSave" Text="Approve" Event="OnConditionSave" runat="server" />
<wx:Button id="btClose" Text="Close" Event="OnCloseCondition" runat="server" />
</wx:NavigationBar>
<wx:GroupBox id="GroupBox5" Title="Approval of the selected conditions" runat="server">
<p><wx:EditBox id="ebApproval" Caption="Approval code (MET, WAIV; empty takes the approval back)" Bind="Condition.ApprovalCode.Code" runat="server" /></p>
<p><wx:HTMLComments id="HTMLComments2" Caption="Comments to add" Bind="Condition.Comments" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
