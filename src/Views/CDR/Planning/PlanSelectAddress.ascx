<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wxp:AddressControl id="uccPlanApplicationAddress" runat="server">
<wx:UserControlContainer id="uccAddressFull" Applet="Welririx.Property.AddressFullApplet" Bind="AssociatedProperty.Address.AddressKey" runat="server" />
</wxp:AddressControl>
