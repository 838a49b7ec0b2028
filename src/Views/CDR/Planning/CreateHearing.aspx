<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Create Hearing</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbCreateHearing" Title="Create Hearing" runat="server">
<wx:Button id="btSave" Text="Save" Event="OnCreateHearingSave" runat="server" />
<wx:Button id="btCancel" Text="Cancel" Event="OnNavigationClose" runat="server" />
</wx:NavigationBar>
<p>Application #: <wx:Label id="lbApplicationNumber" Bind="PlanningApplication.ApplicationNumber" runat="server" /></p>
<wx:GroupBox id="gbHearing" Title="Meeting or hearing" runat="server">
<p><wx:DropDownBox id="ddbHearingType" Caption="Type" Bind="PlanningHearing.HearingType" runat="server">
  <wx:DropDownItem Value="Hearing" Text="Hearing" runat="server" />
  <wx:DropDownItem Value="Meeting" Text="Meeting" runat="server" />
</wx:DropDownBox></p>
<p><wx:EditBox id="ebHearingDateTime" Caption="Date and time (yyyy-mm-dd hh:mm)" DataType="DateTime" Required="true" Bind="PlanningHearing.HearingDateTime" runat="server" /></p>
<p><wx:EditBox id="ebLocation" Caption="Place" Bind="PlanningHearing.Location" runat="server" /></p>
<p><wx:HTMLComments id="htmlcComments" Caption="Comments" Bind="PlanningHearing.Description" runat="server" /></p>
</wx:GroupBox>
</form></body></html>
