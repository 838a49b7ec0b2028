<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p><label>Parcel</label><wx:Label id="lblSiteParcel" Bind="PlanningApplication.Parcel.ParcelID" runat="server" /></p>
