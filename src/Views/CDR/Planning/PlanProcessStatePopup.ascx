<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<h2>Milestones</h2>
<wx:GroupBox id="gbSearchCriteria" Title="Milestone" runat="server">
<p><wx:EditBox id="ebCode" Caption="Code" Bind="ApplicationProcessState.Code" runat="server" />
<wx:EditBox id="ebDescription" Caption="Description" Bind="ApplicationProcessState.Description" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="button1" Text="Search" Event="OnSearch" runat="server" />
<wx:Button id="button2" Text="Clear" Event="OnClear" runat="server" />
<wx:Button id="button3" Text="Cancel" Event="OnCancel" runat="server" /></p>
<wx:Grid id="gdSearch" Caption="Milestones" Event="OnSelect" EventText="Select" runat="server">
<wx:GridColumn id="gcCode" Bind="ApplicationProcessState.Code" Header="Milestone" Key="true" runat="server" />
<wx:GridColumn id="gcDescription" Bind="ApplicationProcessState.Description" Header="Description" runat="server" />
<wx:GridColumn id="gcType" Bind="ApplicationProcessState.ApplicationType.ApplicationType" Header="Type" runat="server" />
<wx:GridColumn id="gcStatus" Bind="ApplicationProcessState.PlanApplicationStatus.Code" Header="Status" runat="server" />
<wx:GridColumn id="gcKey" Bind="ApplicationProcessState.ProcessStateKey" HideAlways="true" runat="server" />
</wx:Grid>
