<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.StartPlanJobDescriptionTab" %>
<wx:GroupBox id="gbAppInfo" Title="Application information" runat="server">
<p><wx:EditBox id="APTypeEditBox" Caption="Application Type" Bind="PlanningApplication.ApplicationType.ApplicationType" Required="true" Event="APTypePopupSearch" runat="server" /></p>
<p><wx:EditBox id="WorkTypeEditBox" Caption="Work Type" Bind="PlanningApplication.WorkType.Code" Event="OnWorkTypePopup" runat="server" />
<wx:EditBox id="OccupancyTypeEditBox" Caption="Occupancy Type" Bind="PlanningApplication.OccupancyType.Code" Event="OnOccupancyTypePopup" runat="server" />
<wx:EditBox id="PriorityEditBox" Caption="Priority" Bind="PlanningApplication.Priority.Code" runat="server" /></p>
<p><wx:EditBox id="NoOfPlanEditBox" Caption="Number of plans" Bind="PlanningApplication.NumberOfPlans" DataType="Integer" Change="OnChangeNumberOfPlanCopies" runat="server" />
<wx:EditBox id="NoOfPgEditBox" Caption="Number of pages" Bind="PlanningApplication.NumberOfPages" DataType="Integer" runat="server" /></p>
<p><wx:EditBox id="DeclaredValEditBox" Caption="Declared valuation" Bind="PlanningApplication.DeclaredValuation" DataType="Decimal" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="gbComments" Title="Job description" runat="server">
<wx:HTMLComments id="HTMLDescOfWork" Bind="PlanningApplication.Comments" runat="server" />
</wx:GroupBox>
