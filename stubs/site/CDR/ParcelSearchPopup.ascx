<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%-- Stand-in for the host's parcel search popup (see README.md). --%>
<h2>Parcel Search</h2>
<p><wx:EditBox id="ebParcelID" Caption="Parcel ID" Bind="Parcel.ParcelID" runat="server" />
<wx:Button id="btSearch" Text="Search" Event="OnSearch" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnCancel" runat="server" /></p>
<wx:Grid id="gdSearch" Event="OnSelect" EventText="Select" runat="server">
  <wx:GridColumn id="gcKey" Bind="Parcel.ParcelKey" Key="true" HideAlways="true" runat="server" />
  <wx:GridColumn id="gcID" Bind="Parcel.ParcelID" Header="Parcel ID" runat="server" />
  <wx:GridColumn id="gcDescription" Bind="Parcel.Description" Header="Description" runat="server" />
</wx:Grid>
