<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanGroupParentRelationship" %>
<html><head><title>Parent Relationship</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="NavigationBar1" Title="Parent Relationship" runat="server"><h1>Parent Relationship</h1></wx:NavigationBar>
<wx:GroupBox id="GroupBox1" Title="Parent application" runat="server">
<p><wx:EditBox id="ebAppNo" Caption="Parent application number" Bind="ParentChildRelationship.ParentApplication.ApplicationNumber" Required="true" Event="PlanApplicationsPopupWithoutExpired" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="GroupBox2" Title="Comments" runat="server">
<p><wx:HTMLComments id="HTMLComments1" Bind="ParentChildRelationship.Comments" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="button1" Text="Save" Event="OnParentChildSave" runat="server" />
<wx:Button id="button3" Text="Find Application" Event="PlanApplicationsPopup" Source="ebAppNo" runat="server" />
<wx:Button id="button2" Text="Close" Event="OnRelationClose" runat="server" /></p>
</form></body></html>
