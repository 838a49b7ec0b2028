<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanChangeMultiApplicant" %>
<html><head><title>Change Applicants</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="NBBldgChangeMultiApplicant" Title="Change Applicants of the selected applications" runat="server" />
<wx:GroupBox id="GroupBox1" Title="Applicant" runat="server">
<p><wx:DropDownBox id="ddbChangeType" Caption="Change" SelectedValue="Add" runat="server">
<wx:DropDownItem Value="Add" Text="Add the applicant" runat="server" />
<wx:DropDownItem Value="Replace" Text="Replace the primary applicant" runat="server" />
<wx:DropDownItem Value="Remove" Text="Remove the applicant" runat="server" />
</wx:DropDownBox></p>
<p><wx:DropDownBox id="ddbApplicantType" Caption="Applicant type" Bind="Applicant.ApplicantType" runat="server">
<wx:DropDownItem Value="AdditionalApplicant" Text="Additional applicant" runat="server" />
<wx:DropDownItem Value="AgentApplicant" Text="Agent" runat="server" />
<wx:DropDownItem Value="PropertyOwner" Text="Property owner" runat="server" />
<wx:DropDownItem Value="ContractorLicenseHolder" Text="Contractor" runat="server" />
</wx:DropDownBox>
<wx:CheckBox id="PrimaryApplCheckBox" Text="Primary applicant" Bind="Applicant.IsPrimaryApplicant" runat="server" />
<wx:CheckBox id="cbRespAccountHolder" Text="Responsible account holder" Bind="Applicant.IsRespAccountHolder" runat="server" /></p>
<p><wx:EditBox id="ebCapacityType" Caption="Capacity" Bind="Applicant.Capacity.Code" runat="server" />
<wx:EditBox id="ebEffectiveDate" Caption="Effective" DataType="Date" Bind="Applicant.EffectiveDate" runat="server" />
<wx:EditBox id="ebExpireDate" Caption="Expires" DataType="Date" Bind="Applicant.ExpireDate" runat="server" /></p>
<wx:UserControlContainer id="uccApplicantSwap" runat="server" />
</wx:GroupBox>
<wx:GroupBox id="gbOtherApplicantComments" Title="Comments" runat="server">
<wx:HTMLComments id="PropOwnerEditComments" Bind="Applicant.Comments" runat="server" />
</wx:GroupBox>
<p><wx:Button id="btnSave" Text="Save" Event="OnChangeMultipleApplicants" runat="server" />
<wx:Button id="btnCancel" Text="Cancel" Event="OnApplicantModalClose" runat="server" /></p>
</form></body></html>
