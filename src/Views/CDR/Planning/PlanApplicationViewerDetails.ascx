<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplicationViewerDetails" %>
<wx:Grid id="gridApplicationDetails" Caption="Application details" Bind="PlanningApplication.ApplicationDetails" runat="server">
<wx:GridColumn id="gcDetailKey" Bind="ApplicationDetail.ApplicationDetailKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="Description" Bind="ApplicationDetail.ApplicationDetailType.Description" Header="Detail" runat="server" />
<wx:GridColumn id="gcDetailValue" Bind="ApplicationDetail.Value" Header="Value" runat="server" />
</wx:Grid>
<wx:Button id="btnAddDetail" Text="Add Detail" Event="OnAddDetail" runat="server" />
<wx:Button id="btnEditDetail" Text="Edit Detail" Event="OnEditDetail" runat="server" />
