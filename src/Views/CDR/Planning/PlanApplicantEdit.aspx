<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanApplicantEdit" %>
<html><head><title>Planning Applicant</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<p><asp:Label id="TextOwnerName" runat="server" /></p>
<wx:GroupBox id="GroupBox1" Title="Applicant" runat="server">
<p><wx:DropDownBox id="ddbApplicantType" Caption="Applicant type" Bind="Applicant.ApplicantType" runat="server">
<wx:DropDownItem id="ddiPropertyOwner" Value="PropertyOwner" Text="Property owner" runat="server" />
<wx:DropDownItem id="ddiContact" Value="OtherApplicant" Text="Other applicant" runat="server" />
<wx:DropDownItem id="ddiContractor" Value="Contractor" Text="Contractor" runat="server" />
<wx:DropDownItem id="ddiOtherContact" Value="OtherContact" Text="Other contact" runat="server" />
</wx:DropDownBox>
<wx:CheckBox id="PrimaryApplCheckBox" Text="Primary applicant" Bind="Applicant.IsPrimaryApplicant" runat="server" /></p>
<p><wx:EditBox id="ebCapacityType" Caption="Capacity" Bind="Applicant.Capacity.Code" runat="server" />
<wx:EditBox id="ebEffectiveDate" Caption="Effective" Bind="Applicant.EffectiveDate" DataType="Date" runat="server" />
<wx:EditBox id="ebExpireDate" Caption="Expires" Bind="Applicant.ExpireDate" DataType="Date" runat="server" /></p>
<wx:UserControlContainer id="uccApplicantSwap" runat="server" />
</wx:GroupBox>
<wx:GroupBox id="gbOtherApplicantComments" Title="Comments" runat="server">
<wx:HTMLComments id="PropOwnerEditComments" Bind="Applicant.Comments" runat="server" />
</wx:GroupBox>
<p><wx:Button id="button1" Text="Save" Event="OnPlanApplicantEditSave" runat="server" />
<wx:Button id="button2" Text="Cancel" Event="OnApplicantModalClose" runat="server" /></p>
</form></body></html>
