<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanChangeMultiAPInfo" %>
<html><head><title>Change Application Information</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbPlanApplicationEdit" Title="Change Application Information" runat="server">
<wx:Button id="button1" Text="Save" Event="OnPlanChangeAPInfoSave" runat="server" />
<wx:Button id="button2" Text="Cancel" Event="OnPlanChangeAPInfoCancel" runat="server" />
</wx:NavigationBar>
<wx:GroupBox id="GroupBox1" Title="Application" runat="server">
<p>The fields left empty keep each application's value.</p>
<p><wx:EditBox id="WorkTypeEditBox" Caption="Work type" Bind="PlanningApplication.WorkType.Code" runat="server" />
<wx:EditBox id="OccupancyTypeEditBox" Caption="Occupancy type" Bind="PlanningApplication.OccupancyType.Code" runat="server" /></p>
<p><wx:EditBox id="PriorityEditBox" Caption="Priority" Bind="PlanningApplication.Priority.Code" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="GroupBox2" Title="Description of work" runat="server">
<p><wx:HTMLComments id="HTMLDescOfWork" Bind="PlanningApplication.Comments" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
