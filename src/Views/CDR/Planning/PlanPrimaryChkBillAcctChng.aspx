<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanPrimaryChkBillAcctChng" %>
<html><head><title>Change Associated Account</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<wx:NavigationBar id="NavigationBar1" Title="Change Associated Account" runat="server" />
<wx:GroupBox id="GroupBox1" Title="Account" runat="server">
<p><wx:Label id="lblPromptText" Text="The change also changes the account associated with the application." runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="gbSupApproval" Title="Supervisor approval" runat="server">
<p><wx:EditBox id="ebSupUserName" Caption="Supervisor" Bind="SupervisorApproval.Supervisor.UserName" Required="true" runat="server" />
<wx:EditBox id="ebSupPassword" Caption="Password" TextMode="Password" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="gbComments" Title="Comments" runat="server">
<wx:HTMLComments id="htmlSupComments" Bind="SupervisorApproval.Comments" runat="server" />
</wx:GroupBox>
<p><wx:Button id="button1" Text="OK" Event="OnPrimaryCheckAndBillingAccountChangeOk" runat="server" />
<wx:Button id="button2" Text="Cancel" Event="OnPrimaryCheckAndBillingAccountChangeCancel" runat="server" /></p>
</form></body></html>
