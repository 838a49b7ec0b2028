<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p><wx:Label id="labelNoAccess" Text="You have no access to view this application." runat="server" /></p>
