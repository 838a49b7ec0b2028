<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:Grid id="grParents" Caption="Parents" Bind="PlanningApplication.ParentRelationships" Event="OnParentUpdate" EventText="Change" DeleteEvent="OnParentDelete" runat="server">
<wx:GridColumn id="gcParentKey" Bind="ParentChildRelationship.ParentChildRelationshipKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcParentNo" Bind="ParentChildRelationship.ParentApplication.ApplicationNumber" Header="Parent #" runat="server" />
</wx:Grid>
<wx:Button id="btnParentAdd" Text="Add Parent" Event="OnParentAdd" runat="server" />
<wx:Grid id="grChildren" Caption="Children" Bind="PlanningApplication.ChildRelationships" Event="OnChildUpdate" EventText="Change" DeleteEvent="OnChildDelete" runat="server">
<wx:GridColumn id="gcChildKey" Bind="ParentChildRelationship.ParentChildRelationshipKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcChildNo" Bind="ParentChildRelationship.ChildApplication.ApplicationNumber" Header="Child #" runat="server" />
</wx:Grid>
<wx:Button id="btnChildAdd" Text="Add Child" Event="OnChildAdd" runat="server" />
<p><wx:Button id="btnBuildingAdd" Text="Link Building Application" Event="OnBuildingAdd" runat="server" />
<wx:Button id="btnProjectAdd" Text="Link Project Application" Event="OnProjectAdd" runat="server" /></p>
<wx:UserControlContainer id="uccRelatedApplications" runat="server" />
<wx:Grid id="gApplicationGroups" Caption="Groups" Bind="PlanningApplication.Application.ApplicationGroupLinks" runat="server"><wx:GridColumn id="gcGroup" Bind="ApplicationGroupLink.ApplicationGroup.ApplicationGroupName" Header="Group" runat="server" /></wx:Grid>
