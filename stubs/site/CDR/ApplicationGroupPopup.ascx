<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%-- Stand-in for the host's application group popup (see README.md). --%>
<h2>Application Groups</h2>
<wx:GroupBox id="gbGroup" Title="Group" runat="server">
<p><wx:EditBox id="ebGroupName" Caption="Group name" Bind="ApplicationGroup.ApplicationGroupName" runat="server" />
<wx:Button id="btnSearch" Text="Search" Event="OnSearch" runat="server" />
<wx:Button id="btnNew" Text="New group" Event="OnNewGroup" runat="server" />
<wx:Button id="btnCancel" Text="Cancel" Event="OnCancel" runat="server" /></p>
</wx:GroupBox>
<wx:Grid id="gdSearch" Event="OnSelect" EventText="Select" runat="server">
  <wx:GridColumn id="gcKey" Bind="ApplicationGroup.ApplicationGroupKey" Header="Key" Key="true" runat="server" />
  <wx:GridColumn id="gcName" Bind="ApplicationGroup.ApplicationGroupName" Header="Group" runat="server" />
</wx:Grid>
