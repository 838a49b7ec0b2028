<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p><wx:EditBox id="hebPropertyID" Caption="Property ID" Bind="AssociatedProperty.Property.PropertyID" Required="true" Event="PropertyIDPopupSearch" runat="server" /></p>
