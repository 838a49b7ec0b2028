<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%-- Stand-in for the host's property search popup (see README.md). --%>
<h2>Property Search</h2>
<p><wx:EditBox id="ebPropertyID" Caption="Property ID" Bind="PropertyInformation.PropertyID" runat="server" />
<wx:Button id="btSearch" Text="Search" Event="OnSearch" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnCancel" runat="server" /></p>
<wx:Grid id="gdSearch" Event="OnSelect" EventText="Select" runat="server">
  <wx:GridColumn id="gcKey" Bind="PropertyInformation.PropertyKey" Key="true" HideAlways="true" runat="server" />
  <wx:GridColumn id="gcID" Bind="PropertyInformation.PropertyID" Header="Property ID" runat="server" />
  <wx:GridColumn id="gcDescription" Bind="PropertyInformation.Description" Header="Description" runat="server" />
</wx:Grid>
