<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<h2>Status Codes</h2>
<wx:GroupBox id="gbSearchCriteria" Title="Status code" runat="server">
<p><wx:EditBox id="ebStatusCode" Caption="Status" Bind="StatusCodeLink.StatusCode.Code" runat="server" />
</p>
</wx:GroupBox>
<p><wx:Button id="button1" Text="Search" Event="OnSearch" runat="server" />
<wx:Button id="button2" Text="Clear" Event="OnClear" runat="server" />
<wx:Button id="button3" Text="Cancel" Event="OnCancel" runat="server" /></p>
<wx:Grid id="gdSearch" Caption="Status codes" Event="OnSelect" EventText="Select" runat="server">
<wx:GridColumn id="gcStatusCode" Bind="StatusCodeLink.StatusCode.Code" Header="Status" Key="true" runat="server" />
<wx:GridColumn id="gcDescription" Bind="StatusCodeLink.StatusCode.Description" Header="Description" runat="server" />
<wx:GridColumn id="gcApplType" Bind="StatusCodeLink.PlanTypeKey.ApplicationType" Header="Type" runat="server" />
</wx:Grid>
