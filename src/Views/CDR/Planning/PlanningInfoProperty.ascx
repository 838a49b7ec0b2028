<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanningInfoProperty" %>
<wx:GroupBox id="hgbProperty" Title="Property" runat="server">
<p><wx:EditBox id="hebPropertyID" Caption="Property ID" Bind="PlanningApplication.Property.PropertyID" Event="OnPropertyIDChanged" runat="server" /> <wx:Button id="btnPropertyPopup" Text="Find property" Event="PropertyIDPopupSearch" runat="server" /></p>
</wx:GroupBox>
