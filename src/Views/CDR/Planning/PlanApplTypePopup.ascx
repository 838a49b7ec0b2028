<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplTypePopup" %>
<h2>Planning Application Type</h2>
<p><wx:EditBox id="ebApplType" Caption="Type" Bind="ApplicationType.ApplicationType" Columns="8" runat="server" />
<wx:EditBox id="ebDescript" Caption="Description" Bind="ApplicationType.Description" runat="server" />
<wx:CheckBox id="ckEffectiveOnly" Text="Effective only" Checked="true" runat="server" /></p>
<p><wx:Button id="btnSearch" Text="Search" Event="OnSearch" runat="server" />
<wx:Button id="btnClear" Text="Clear" Event="OnClear" runat="server" />
<wx:Button id="btnCancel" Text="Cancel" Event="OnCancel" runat="server" /></p>
<wx:SearchGridLayout id="cvDiv" runat="server">
<wx:Grid id="gdSearch" Event="OnSelect" EventText="Select" runat="server">
<wx:GridColumn id="gcApplType" Bind="ApplicationType.ApplicationType" DataField="APTYPE" Header="Type" Key="true" runat="server" />
<wx:GridColumn id="gcDescript" Bind="ApplicationType.Description" DataField="DESCRIPT" Header="Description" runat="server" />
</wx:Grid>
</wx:SearchGridLayout>
