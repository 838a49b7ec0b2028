<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanPlanCopyAdd" %>
<html><head><title>Add Plan Copy(s)</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h1>Add Plan Copy(s)</h1>
<wx:GroupBox id="GroupBox1" Title="Plan copies" runat="server">
<p><wx:EditBox id="ebNumCopies" Caption="Number of copies" DataType="Integer" Required="true" Text="1" runat="server" /></p>
<p><wx:EditBox id="ebCopyId" Caption="Copy ID" Bind="PlanCopy.CopyId" runat="server" /></p>
<p><wx:EditBox id="ebVersion" Caption="Version" Bind="PlanCopy.Version" runat="server" /></p>
<p><wx:EditBox id="ebType" Caption="Copy type" Bind="PlanCopy.PlanCopyType.Code" runat="server" /></p>
<p><wx:EditBox id="ebLocation" Caption="Location" Bind="PlanCopy.CurrentLocation.Code" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="button1" Text="Save" Event="OnSavePlanCopy" runat="server" /> <wx:Button id="button2" Text="Close" Event="OnClosePlanCopy" runat="server" /></p>
</form></body></html>
