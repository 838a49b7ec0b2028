<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerTabApplicants" %>
<wx:GroupBox id="gbApplicants" Title="Applicants" runat="server">
<wx:Grid id="gApplicants" Bind="PlanningApplication.Applicants" runat="server">
<wx:GridColumn id="gcApplicantKey" Bind="Applicant.ApplicantKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcApplicantName" Bind="Applicant.Contact.Name" Header="Name" runat="server" />
<wx:GridColumn id="gcApplicantType" Bind="Applicant.ApplicantType" Header="Type" runat="server" />
<wx:GridColumn id="gcPrimaryApplicant" Bind="Applicant.IsPrimaryApplicant" Header="Primary" runat="server" />
</wx:Grid>
<wx:Button id="btnChangeApplicants" Text="Change Applicants" Event="OnChangeApplicants" runat="server" />
</wx:GroupBox>
