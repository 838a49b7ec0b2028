<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:GroupBox id="gbStatus" Title="What holds the application at its milestone" EnableViewState="false" runat="server">
<wx:Grid id="gRequiredStatus" Caption="Required fields" runat="server">
<wx:GridColumn id="gcStatusRF" DataField="gcStatusRF" Header="Status" runat="server" />
<wx:GridColumn id="gcTitleRF" DataField="gcTitleRF" Header="Field" runat="server" />
<wx:GridColumn id="gcItemDescriptionRF" DataField="gcItemDescriptionRF" Header="Description" Key="true" runat="server" />
</wx:Grid>
<wx:Grid id="gMiscStatus" Caption="Status checks" runat="server">
<wx:GridColumn id="gcStatusM" DataField="gcStatusM" Header="Status" runat="server" />
<wx:GridColumn id="gcTitleM" DataField="gcTitleM" Header="Check" runat="server" />
<wx:GridColumn id="gcItemDescriptionM" DataField="gcItemDescriptionM" Header="Description" runat="server" />
<wx:GridColumn id="gcProcessStateKeyM" DataField="gcProcessStateKeyM" Key="true" HideAlways="true" runat="server" />
</wx:Grid>
<wx:Grid id="grevStatus" Caption="Reviews" runat="server">
<wx:GridColumn id="gcStatusR" DataField="gcStatusR" Header="Status" runat="server" />
<wx:GridColumn id="gcItemDescriptionR" DataField="gcItemDescriptionR" Header="Check" runat="server" />
<wx:GridColumn id="gcProcessStateKeyR" DataField="gcProcessStateKeyR" Key="true" HideAlways="true" runat="server" />
</wx:Grid>
<wx:Grid id="gInspStatus" Caption="Inspections" runat="server">
<wx:GridColumn id="gcStatusI" DataField="gcStatusI" Header="Status" runat="server" />
<wx:GridColumn id="gcItemDescriptionI" DataField="gcItemDescriptionI" Header="Check" runat="server" />
<wx:GridColumn id="gcProcessStateKeyI" DataField="gcProcessStateKeyI" Key="true" HideAlways="true" runat="server" />
</wx:Grid>
</wx:GroupBox>
