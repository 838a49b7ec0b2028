<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerRelationShipEditorParent" %>
<html><head><title>Parent Relationship</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:GroupBox id="GroupBox1" Title="Parent application" runat="server">
<p><wx:EditBox id="ebAppNo" Caption="Application #" Bind="ParentChildRelationship.ParentApplication.ApplicationNumber" Required="true" Event="PlanApplicationsPopup" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="GroupBox2" Title="Comments" runat="server"><wx:HTMLComments id="HTMLComments1" Bind="ParentChildRelationship.Comments" runat="server" /></wx:GroupBox>
<wx:Button id="button1" Text="Save" Event="OnParentChildSave" CommandArgument="Parent" runat="server" />
<wx:Button id="button2" Text="Close" Event="OnRelationClose" runat="server" />
</form></body></html>
