<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<h2><wx:Label id="lblCriteria" runat="server" /></h2>
<wx:Grid id="gdCodes" Caption="Codes" Event="OnSelect" EventText="Select" runat="server">
<wx:GridColumn id="gcCode" Bind="FilterCode.Code" Header="Code" Key="true" runat="server" />
<wx:GridColumn id="gcDescription" Bind="FilterCode.Description" Header="Description" runat="server" />
</wx:Grid>
<p><wx:Button id="btnSelect" Text="Select" Event="OnSelect" runat="server" />
<wx:Button id="btnCancel" Text="Cancel" Event="OnCancel" runat="server" /></p>
