<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Change Planning Condition Status</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbStatusChange" Title="Change Planning Condition Status" runat="server">
<wx:Button id="btSave" Text="Save" Event="OnStatusChangeSave" runat="server" />
<wx:Button id="btClose" Text="Close" Event="OnStatusChangeClose" runat="server" />
</wx:NavigationBar>
<wx:Grid id="gPlanConds" Caption="Planning conditions (the selected ones change)" runat="server">
<wx:GridColumn id="gcKey" Bind="PlanningCondition.PlanningConditionKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcApplication" Bind="PlanningCondition.ApplicationNumber" Header="Application" runat="server" />
<wx:GridColumn id="gcType" Bind="PlanningCondition.ConditionType.Code" Header="Type" runat="server" />
<wx:GridColumn id="gcStatus" Bind="PlanningCondition.Status.Code" Header="Status" runat="server" />
<wx:GridColumn id="gcText" Bind="PlanningCondition.Comments" Header="Condition" runat="server" />
</wx:Grid>
<wx:GroupBox id="gbNewStatus" Title="New status" runat="server">
<p><asp:Label id="lblStatus" Text="Status" runat="server" />
<wx:DropDownBox id="ddStatus" Caption="Status" Required="true" runat="server">
  <wx:DropDownItem Value="" Text="---" runat="server" />
  <wx:DropDownItem Value="OPEN" Text="Open" runat="server" />
  <wx:DropDownItem Value="INPROG" Text="In progress" runat="server" />
  <wx:DropDownItem Value="MET" Text="Met" runat="server" />
  <wx:DropDownItem Value="WAIVED" Text="Waived" runat="server" />
</wx:DropDownBox></p>
<p><wx:HTMLComments id="hcStatusComments" Caption="Comments" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
