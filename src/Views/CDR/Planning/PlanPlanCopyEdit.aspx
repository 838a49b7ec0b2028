<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanPlanCopyEdit" %>
<html><head><title>Add/Edit Plan Copy Information</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h1>Add/Edit Plan Copy Information</h1>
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
<p><wx:EditBox id="ebCopyId" Caption="Copy ID" Bind="PlanCopy.CopyId" runat="server" />
<wx:EditBox id="ebVersion" Caption="Version" Bind="PlanCopy.Version" runat="server" /></p>
<p><wx:EditBox id="ebType" Caption="Copy type" Bind="PlanCopy.PlanCopyType.Code" runat="server" />
<wx:EditBox id="ebCopyNo" Caption="Copy #" Bind="PlanCopy.CopyNumber" DataType="Integer" runat="server" /></p>
<p><wx:EditBox id="ebLocation" Caption="Location" Bind="PlanCopy.CurrentLocation.Code" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="button1" Text="Add copies" Event="OnAddCopy" runat="server" /> <wx:Button id="button2" Text="Save" Event="OnSavePlanCopy" runat="server" /> <wx:Button id="btnClose" Text="Close" Event="OnClosePlanCopy" runat="server" /></p>
</form></body></html>
