<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%-- Stand-in for the Welririx Property module's address entry (see README.md). --%>
<p><wx:EditBox id="ebHouseNumber" Caption="Street number" Bind="Address.HouseNumber" Columns="6" runat="server" />
<wx:EditBox id="ebStreetName" Caption="Street name" Bind="Address.StreetName" runat="server" />
<wx:EditBox id="ebCity" Caption="City" Bind="Address.City" runat="server" /></p>
