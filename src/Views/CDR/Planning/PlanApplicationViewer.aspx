<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanApplicationViewer" %>
<html><head><title>Planning Application</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:GroupBox id="GBInformation" Title="Planning Application" runat="server">
<wx:NavigationBar id="nbPlanApplViewer" runat="server">
<wx:Button id="btnViewPrev" Text="Previous" Event="OnInfoPrevious" runat="server" />
<wx:Button id="btnViewNext" Text="Next" Event="OnInfoNext" runat="server" />
<wx:Button id="btnReload" Text="Reload" Event="OnApplicationReload" runat="server" />
<wx:Button id="btnCheckStatus" Text="Check Status" Event="OnCheckStatus" runat="server" />
<wx:Button id="btnInformation" Text="Standard Operating Procedures" Event="OpenSOP" runat="server" />
</wx:NavigationBar>
<p>Actions:
<wx:MenuCommand id="mcChangeStatusState" Text="Change Status/State" Event="OnChangeStatusState" runat="server" />
<wx:MenuCommand id="mcChangeApplicationInfo" Text="Change AP Info" Event="OnChangeAPInfo" runat="server" />
<wx:MenuCommand id="mcChangeApplicants" Text="Change Applicants" Event="OnChangeApplicants" runat="server" />
<wx:MenuCommand id="mcChangeSiteProperty" Text="Change Site/Property" Event="OnChangeSitePropertyInfo" runat="server" />
<wx:MenuCommand id="mcGroupAdd" Text="Group Add" Event="OnGroupAdd" runat="server" />
<wx:MenuCommand id="mcSupervisorOverride" Text="Supervisor Override" Event="OnSupervisorOverride" runat="server" />
<wx:MenuCommand id="mcCreateReview" Text="Create Review" Event="OnCreateReview" runat="server" />
<wx:MenuCommand id="mcCreateInspection" Text="Create Inspection" Event="OnCreateInspection" runat="server" />
<wx:MenuCommand id="mcCreateHearing" Text="Create Hearing" Event="OnCreateHearing" runat="server" />
<wx:MenuCommand id="mcViewDeposits" Text="View Deposits" Event="OnViewAllDeposits" runat="server" />
<wx:MenuCommand id="mcGenerateNotification" Text="Generate Notification" Event="OnGenerateNotification" runat="server" />
</p>
<wx:UserControlContainer id="uccHeader" runat="server" />
<wx:UserControlContainer id="uccTabPages" runat="server" />
</wx:GroupBox>
</form></body></html>
