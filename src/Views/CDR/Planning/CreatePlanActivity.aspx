<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Create</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbCreatePlanActivity" runat="server"><h1>Create <wx:Label id="lblKind" runat="server" /></h1></wx:NavigationBar>
<wx:GroupBox id="gbActivity" Title="For the application" runat="server">
<p><wx:EditBox id="ebApplicationNumber" Caption="Application #" Enabled="false" runat="server" /></p>
<p><wx:EditBox id="ebTypeCode" Caption="Type" Bind="PlanActivity.TypeCode" Required="true" runat="server" /> <wx:Label id="lblCodes" runat="server" /></p>
<p><wx:EditBox id="ebScheduledDate" Caption="Date" Bind="PlanActivity.ScheduledDate" DataType="Date" Required="true" runat="server" /></p>
<p><wx:HTMLComments id="hcComments" Caption="Comments" Bind="PlanActivity.Comments" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="btSave" Text="Save" Event="OnCreateSave" runat="server" /> <wx:Button id="btClose" Text="Close" Event="OnActivityClose" runat="server" /></p>
</form></body></html>
