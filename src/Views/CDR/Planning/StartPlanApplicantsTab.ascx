<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.StartPlanApplicantsTab" %>
<wx:GroupBox id="gbApplicants" Title="Primary applicant" runat="server">
<p><asp:Label id="TextOwnerName" runat="server" /></p>
<p><wx:DropDownBox id="ddbApplicantType" Caption="Applicant type" Bind="PrimaryApplicant.ApplicantType" runat="server">
<wx:DropDownItem id="ddiPropertyOwner" Value="PropertyOwner" Text="Property owner" runat="server" />
<wx:DropDownItem id="ddiContractor" Value="Contractor" Text="Contractor" runat="server" />
<wx:DropDownItem id="ddiOtherContact" Value="OtherContact" Text="Other contact" runat="server" />
</wx:DropDownBox>
<wx:EditBox id="ebCapacityType" Caption="Capacity" Bind="PrimaryApplicant.Capacity.Code" runat="server" /></p>
<wx:UserControlContainer id="uccApplicantSwap" runat="server" />
</wx:GroupBox>
<wx:Grid id="gPlanApplicantGrid" Bind="PlanningApplication.Applicants" Caption="Applicants" Event="OnApplicantRowChange" EventText="Edit" DeleteEvent="OnApplicantRowDelete" runat="server">
<wx:GridColumn id="ColAPLKey" Bind="Applicant.ApplicantKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="ColPrimary" Bind="Applicant.IsPrimaryApplicant" Header="Primary" runat="server" />
<wx:GridColumn id="ColApplicantType" Bind="Applicant.ApplicantType" Header="Type" runat="server" />
<wx:GridColumn id="ColContact" Bind="Applicant.Contact.Name" Header="Name" runat="server" />
</wx:Grid>
<p><wx:Button id="btnAddApplicant" Text="Add applicant" Event="OnApplicantRowAdd" runat="server" /></p>
