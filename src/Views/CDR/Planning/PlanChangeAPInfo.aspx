<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanChangeAPInfo" %>
<html><head><title>Change Application Information</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbPlanApplicationEdit" Title="Change Application Information" runat="server">
<wx:Button id="button1" Text="Save" Event="OnPlanChangeAPInfoSave" runat="server" />
<wx:Button id="button2" Text="Cancel" Event="OnPlanChangeAPInfoCancel" runat="server" />
</wx:NavigationBar>
<wx:GroupBox id="GroupBox1" Title="Application" runat="server">
<p><wx:EditBox id="ebApNumber" Caption="Application #" Bind="PlanningApplication.ApplicationNumber" Enabled="false" runat="server" />
<wx:EditBox id="ebApplType" Caption="Type" Bind="PlanningApplication.ApplicationType.ApplicationType" Enabled="false" runat="server" /></p>
<p><wx:EditBox id="WorkTypeEditBox" Caption="Work type" Bind="PlanningApplication.WorkType.Code" Event="OnWorkTypePopup" runat="server" />
<wx:EditBox id="OccupancyTypeEditBox" Caption="Occupancy type" Bind="PlanningApplication.OccupancyType.Code" Event="OnOccupancyTypePopup" runat="server" /></p>
<p><wx:EditBox id="APNameEditBox" Caption="Application name" Bind="PlanningApplication.ApplicationName" runat="server" />
<wx:EditBox id="ProjectNoEditBox" Caption="Project #" Enabled="false" runat="server" /></p>
<p><wx:EditBox id="PriorityEditBox" Caption="Priority" Bind="PlanningApplication.Priority.Code" runat="server" />
<wx:EditBox id="SquareFtEditBox" Caption="Square feet" Bind="PlanningApplication.BuildingArea" DataType="Decimal" runat="server" /></p>
<p><wx:EditBox id="NoOfPlanEditBox" Caption="Number of plans" Bind="PlanningApplication.NumberOfPlans" DataType="Integer" runat="server" />
<wx:EditBox id="NoOfPgEditBox" Caption="Number of pages" Bind="PlanningApplication.NumberOfPages" DataType="Integer" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="GroupBox3" Title="Valuation" runat="server">
<p><wx:EditBox id="DeclaredValEditBox" Caption="Declared valuation" Bind="PlanningApplication.DeclaredValuation" DataType="Decimal" runat="server" />
<wx:EditBox id="ebActualVal" Caption="Actual valuation" Bind="PlanningApplication.ActualValuation" DataType="Decimal" runat="server" /></p>
<p><wx:EditBox id="ebExpires" Caption="Expires" Bind="PlanningApplication.ExpireDateTime" DataType="Date" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="GroupBox2" Title="Description of work" runat="server">
<p><wx:HTMLComments id="HTMLDescOfWork" Bind="PlanningApplication.Comments" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
