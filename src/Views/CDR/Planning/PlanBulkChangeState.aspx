<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanBulkChangeState" %>
<html><head><title>Bulk Change State</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbPlanBulkChangeState" Title="Bulk Change State" runat="server"><h1>Bulk Change State</h1></wx:NavigationBar>
<wx:GroupBox id="GroupBox3" Title="New state of the selected applications" runat="server">
<p><wx:DropDownBox id="ddbApplicationState" Caption="State" runat="server">
  <wx:DropDownItem Value="" Text="---" runat="server" />
  <wx:DropDownItem Value="INTAKE" Text="Intake" runat="server" />
  <wx:DropDownItem Value="REVIEW" Text="Review" runat="server" />
  <wx:DropDownItem Value="DECISION" Text="Decision" runat="server" />
  <wx:DropDownItem Value="CLOSED" Text="Closed" runat="server" />
</wx:DropDownBox></p>
<p><wx:EditBox id="ebStateReason" Caption="Reason" runat="server" /></p>
<p><wx:HTMLComments id="HTMLStatusLogComments" Caption="Comments" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="button1" Text="Save" Event="OnBulkChangeStateSave" runat="server" />
<wx:Button id="button2" Text="Cancel" Event="OnBulkChangeStateClose" runat="server" /></p>
</form></body></html>
