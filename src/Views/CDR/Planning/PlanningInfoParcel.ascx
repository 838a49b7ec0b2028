<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p><wx:EditBox id="ebParcelID" Caption="Parcel ID" Bind="PlanningApplication.Parcel.ParcelID" Event="OnParcelIDChanged" runat="server" /> <wx:Button id="btnParcelPopup" Text="Find parcel" Event="OnParcelPopup" runat="server" /></p>
