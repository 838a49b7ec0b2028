<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:GroupBox id="gbPlanAPInfoExternal" Title="Planning applications" runat="server">
<wx:Grid id="gPlanAPInfoExternal" runat="server">
<wx:GridColumn id="gcApplKey" DataField="PLANAPPLKEY" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcApplNumber" DataField="PLANAPPLNUMBER" Header="Application #" runat="server" />
<wx:GridColumn id="gcApplType" DataField="PLANAPPLTYPE" Header="Type" runat="server" />
<wx:GridColumn id="gcApplStatus" DataField="PLANAPPLSTATUS" Header="Status" runat="server" />
<wx:GridColumn id="gcDescription" DataField="DESCRIPTION" Header="Description" runat="server" />
</wx:Grid>
<p><wx:EditBox id="ebApplicationNumber" Caption="Application # of this record" Bind="PlanAppl.ApplicationNumber" Required="true" runat="server" /></p>
</wx:GroupBox>
