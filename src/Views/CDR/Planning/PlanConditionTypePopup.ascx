<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanConditionTypePopup" %>
<h2>Condition types</h2>
<p><wx:EditBox id="ebConditionType" Caption="Condition type" Bind="ConditionType.Code" runat="server" />
<wx:EditBox id="ebDesc" Caption="Description" Bind="ConditionType.Description" runat="server" />
<wx:CheckBox id="cbEffectiveOnly" Text="Effective only" Checked="true" runat="server" /></p>
<p><wx:Button id="btSearch" Text="Search" Event="OnSearch" runat="server" />
<wx:Button id="btClear" Text="Clear" Event="OnClear" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnCancel" runat="server" /></p>
<wx:SearchGridLayout id="SearchGridLayout1" runat="server">
<wx:Grid id="gdSearch" Caption="Condition types" Event="OnSelect" EventText="Select" runat="server">
<wx:GridColumn id="gcKey" Bind="ConditionType.ConditionTypeKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcCode" Bind="ConditionType.Code" Header="Type" runat="server" />
<wx:GridColumn id="gcDesc" Bind="ConditionType.Description" Header="Description" runat="server" />
</wx:Grid>
</wx:SearchGridLayout>
