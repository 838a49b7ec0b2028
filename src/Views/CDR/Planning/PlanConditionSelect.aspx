<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Add Planning Conditions</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbConditionSelect" Title="Add Planning Conditions" runat="server">
<wx:Button id="btAdd" Text="Add Selected" Event="OnConditionSelectAdd" runat="server" />
<wx:Button id="btClose" Text="Close" Event="OnConditionSelectClose" runat="server" />
</wx:NavigationBar>
<wx:Grid id="gConditionTypes" Caption="Condition types of the application's type" Bind="ConditionTypes" runat="server">
<wx:GridColumn id="gcKey" Bind="ConditionType.ConditionTypeKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcCode" Bind="ConditionType.Code" Header="Type" runat="server" />
<wx:GridColumn id="gcDescription" Bind="ConditionType.Description" Header="Condition" runat="server" />
</wx:Grid>
</form></body></html>
