<%@ Page Language="C#" Inherits="Welririx.CDR.PlanPlanCopyApplicantCheckIn" %>
<html><head><title>Applicant Check In Plan Copy</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h1>Applicant Check In Plan Copy</h1>
<wx:Grid id="gPlanCopy" Bind="PlanCopies" Event="OnSelectGrid" EventText="Select" runat="server">
<wx:GridColumn id="PlanCopyKey" Bind="PlanCopyKey" Header="Key" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="CopyNumber" Bind="CopyNumber" Header="Copy #" runat="server" />
<wx:GridColumn id="CopyId" Bind="CopyId" Header="Copy ID" runat="server" />
<wx:GridColumn id="Version" Bind="Version" Header="Version" runat="server" />
<wx:GridColumn id="PlanCopyType" Bind="PlanCopyType.Code" Header="Type" runat="server" />
<wx:GridColumn id="CopyStatus" Bind="CopyStatusText" Header="Status" runat="server" />
<wx:GridColumn id="CopyStatusDateTime" Bind="CopyStatusDateTime" Header="Status date" runat="server" />
<wx:GridColumn id="CurrentLocation" Bind="CurrentLocation.Code" Header="Location" runat="server" />
<wx:GridColumn id="CurrentLocationDateTime" Bind="CurrentLocationDateTime" Header="At location since" runat="server" />
</wx:Grid>
<p><wx:Button id="button3" Text="Select checked copies" Event="OnSelectGrid" runat="server" /></p>
<wx:GroupBox id="GroupBox1" Title="Copy information" runat="server">
<p><wx:EditBox id="ebLocation" Caption="Location" runat="server" />
<wx:EditBox id="ebStatusDate" Caption="Date" Bind="PlanCopy.CopyStatusDateTime" DataType="Date" Required="true" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="gbComments" Title="Comments" runat="server">
<wx:HTMLComments id="htmlComments" runat="server" />
</wx:GroupBox>
<p><wx:Button id="button1" Text="Check in" Event="OnSavePlanCopy" runat="server" /> <wx:Button id="button2" Text="Close" Event="OnClosePlanCopy" runat="server" /></p>
</form></body></html>
