<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanChangeApplicants" %>
<html><head><title>Change Applicants</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="nbPlanChangeApplicants" Title="Change Applicants" runat="server" />
<wx:GroupBox id="GroupBox3" Title="Applicants" runat="server">
<p><wx:EditBox id="ebApNumber" Caption="Application #" Bind="PlanningApplication.ApplicationNumber" ReadOnly="true" runat="server" /></p>
<wx:Grid id="gApplicants" Bind="PlanningApplication.Applicants" Event="OnUpdateApplicant" EventText="Edit" DeleteEvent="OnDeleteApplicant" runat="server">
<wx:GridColumn id="gcApplicantKey" Bind="Applicant.ApplicantKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcName" Bind="Applicant.Contact.Name" Header="Name" runat="server" />
<wx:GridColumn id="gcApplicantType" Bind="Applicant.ApplicantType" Header="Type" runat="server" />
<wx:GridColumn id="gcPrimaryApplicant" Bind="Applicant.IsPrimaryApplicant" Header="Primary" runat="server" />
<wx:GridColumn id="gcRespAccountHolder" Bind="Applicant.IsRespAccountHolder" Header="Account holder" HideAlways="true" runat="server" />
</wx:Grid>
<p><wx:MenuCommand id="mcAddApplicant" Text="Add Applicant" Event="OnAddApplicant" runat="server" />
<wx:MenuCommand id="mcUpdateApplicant" Text="Update" Visible="false" runat="server" />
<wx:MenuCommand id="mcDeleteApplicant" Text="Delete" Visible="false" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="Button1" Text="Finish" Event="OnPlanChangeApplicantsFinish" runat="server" />
<wx:Button id="Button2" Text="Cancel" Event="OnPlanChangeApplicantsCancel" runat="server" />
<wx:Button id="btHome" Text="Home" Visible="false" runat="server" /></p>
</form></body></html>
