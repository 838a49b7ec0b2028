<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Record Results</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbRecordResult" runat="server"><h1>Record <wx:Label id="lblKind" runat="server" /> Results</h1></wx:NavigationBar>
<wx:Grid id="gActivities" Bind="PlanActivities" runat="server">
<wx:GridColumn id="gcKey" Bind="Key" Key="true" Header="Number" runat="server" />
<wx:GridColumn id="gcTypeCode" Bind="TypeCode" Header="Type" runat="server" />
<wx:GridColumn id="gcScheduledDate" Bind="ScheduledDate" Header="Date" runat="server" />
<wx:GridColumn id="gcComments" Bind="Comments" Header="Comments" runat="server" />
</wx:Grid>
<wx:GroupBox id="gbResult" Title="Result" runat="server">
<p><wx:EditBox id="ebResultCode" Caption="Result" Required="true" runat="server" /> <wx:Label id="lblCodes" runat="server" /></p>
<p><wx:EditBox id="ebResultDate" Caption="Date" DataType="Date" Required="true" runat="server" /></p>
<p><wx:HTMLComments id="hcResultComments" Caption="Comments" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="btSave" Text="Save" Event="OnRecordResultSave" runat="server" /> <wx:Button id="btClose" Text="Close" Event="OnActivityClose" runat="server" /></p>
</form></body></html>
