<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:Grid id="gdPlanHearing" Caption="Meetings and hearings" Bind="PlanningApplication.Hearings" Event="OnZoomHearing" EventText="Open" runat="server">
<wx:GridColumn id="gcHearingKey" Bind="PlanningHearing.PlanningHearingKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcHearingDate" Bind="PlanningHearing.HearingDateTime" Header="Date" runat="server" />
</wx:Grid>
<wx:Button id="btnCreateHearing" Text="Create Hearing" Event="OnCreateHearing" runat="server" />
<wx:Button id="btnMeetingsHearings" Text="Meetings and hearings" Event="OnMeetingsHearings" runat="server" />
