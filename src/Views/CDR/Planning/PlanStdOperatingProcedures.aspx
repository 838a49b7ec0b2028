<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanStdOperatingProcedures" %>
<html><head><title>Standard Operating Procedures</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:GroupBox id="gbSOP" Title="Standard operating procedures" runat="server">
<p><wx:Label id="lblSOP" Bind="PlanningApplication.ApplicationType.StandardOperatingProcedure" runat="server" /></p>
</wx:GroupBox>
<wx:Button id="btnBack" Text="Back to the application" Event="SetViewPage" CommandArgument="/CDR/Planning/StartPlanningApplication.aspx" runat="server" />
</form></body></html>
