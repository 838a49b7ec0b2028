<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.StartPlanningApplication" %>
<html><head><title>Start Planning Application</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:TabPane id="tpApplInfo" runat="server">
<wx:TabPage id="tpgApplJobDescription" Title="Application" Rule="Rule_swpJobDescription" Event="OnSelectJobDescriptionTab" runat="server" />
<wx:TabPage id="tpgApplSites" Title="Sites" Rule="Rule_swpSites" Event="OnSelectSitesTab" runat="server" />
<wx:TabPage id="tpgApplApplicants" Title="Applicants" Rule="Rule_swpApplicants" Event="OnSelectApplicantsTab" runat="server" />
<wx:TabPage id="tpgApplDetails" Title="Details" runat="server" />
</wx:TabPane>
<p><wx:Button id="btnSave" Text="Save" Event="OnSaveClick" runat="server" />
<wx:Button id="btnClear" Text="Clear" Event="OnClearClick" runat="server" />
<wx:Button id="btnStartInfo" Text="Standard Operating Procedures" Event="OpenStartInstructions" runat="server" /></p>
</form></body></html>
