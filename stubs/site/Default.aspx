<%@ Page Language="C#" %>
<!-- The host's start page (stand-in, see README.md): a menu of the Planning module's starts. -->
<html><head><title>Planning</title><link rel="stylesheet" href="Host/site.css"></head>
<body>
<h1>Planning</h1>
<ul>
  <li><a href="Host/Start.aspx?applet=Welririx.CDR.Planning.PlanningApplet">Start Planning Application</a></li>
  <li><a href="Host/Start.aspx?applet=Welririx.CDR.Planning.SearchPlanApplicationsApplet">Search Planning Applications</a></li>
  <li><form action="Host/Start.aspx" method="get" style="display:inline">
      <input type="hidden" name="applet" value="Welririx.CDR.Planning.PlanApplicationViewerApplet">
      View Planning Application number <input name="key" size="12"> <button type="submit">View</button></form></li>
  <li><a href="Host/Start.aspx?applet=Welririx.CDR.Planning.PlanBulkStateChangeSearchApplet">Bulk Change State</a></li>
  <li><a href="Host/Start.aspx?applet=Welririx.UI.Web.Host.ExternalInfoApplet">External application information (example host screen)</a></li>
  <li><form action="Host/Start.aspx" method="get" style="display:inline">
      <input type="hidden" name="applet" value="Welririx.UI.Web.Host.ReviewResultsApplet">
      Record review results: conditions of application number <input name="key" size="12"> <button type="submit">Open</button> (example host screen)</form></li>
  <li><a href="Host/Start.aspx?applet=Welririx.UI.Web.Host.TaskMaintenanceApplet">Batch task set-up: Planning next state (example host screen)</a></li>
</ul>
</body></html>
