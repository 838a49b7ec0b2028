<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wxp:AddressControl id="uccPlanApplicationAddress" runat="server" />
