<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p><wx:EditBox id="ebParcelID" Caption="Parcel ID" Bind="AssociatedProperty.Parcel.ParcelID" Required="true" runat="server" /></p>
