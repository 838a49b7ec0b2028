<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%-- Stand-in for the Welririx host's system popup search (see README.md). --%>
<h2>Search</h2>
<p><wx:EditBox id="ebValue" Caption="Starts with" runat="server" />
<wx:Button id="btSearch" Text="Search" Event="OnSearch" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnCancel" runat="server" /></p>
<wx:Grid id="gdSearch" Event="OnSelect" EventText="Select" runat="server" />
