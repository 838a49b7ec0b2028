<%@ Page Language="C#" Inherits="Welririx.CDR.CodeEnforcement.CaseMeetingHearing" %>
<html><head><title>Planning</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="NavigationBar1" Title="Meetings and hearings" runat="server" />
<wx:GroupBox id="GroupBox1" Title="Meetings and hearings" runat="server">
<p><wx:Label id="lbApplicationNumber" Bind="PlanningApplication.ApplicationNumber" runat="server" /></p>
<wx:Grid id="gdHearings" Bind="PlanningApplication.Hearings" runat="server">
<wx:GridColumn id="gcHearingKey" Bind="PlanningHearing.PlanningHearingKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcHearingType" Bind="PlanningHearing.HearingType" Header="Type" runat="server" />
<wx:GridColumn id="gcHearingDate" Bind="PlanningHearing.HearingDateTime" Header="Date" runat="server" />
<wx:GridColumn id="gcLocation" Bind="PlanningHearing.Location" Header="Location" runat="server" />
<wx:GridColumn id="gcDescription" Bind="PlanningHearing.Description" Header="Description" runat="server" />
<wx:GridColumn id="gcOutcome" Bind="PlanningHearing.Outcome" Header="Outcome" runat="server" />
</wx:Grid>
<wx:UserControlContainer id="UserControlContainer1" runat="server" />
</wx:GroupBox>
<p><wx:Button id="btnClose" Text="Close" Event="OnNavigationClose" runat="server" /></p>
</form></body></html>
