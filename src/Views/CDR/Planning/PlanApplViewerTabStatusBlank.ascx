<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerTabStatusBlank" %>
<p><wx:Label id="labelNoAccess" Text="You have no access to view this application." runat="server" /></p>
