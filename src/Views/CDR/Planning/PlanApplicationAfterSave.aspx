<%@ Page Language="C#" Inherits="Welririx.CDR.Planning.PlanApplicationAfterSave" %>
<html><head><title>Planning Application Saved</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h2><wx:TextTemplate id="ttTitle" runat="server">Planning application <wx:Label id="lblApplType" Bind="PlanningApplication.ApplicationType.Description" runat="server" /> saved as number <wx:Label id="lblApplicationNumber" Bind="PlanningApplication.ApplicationNumber" runat="server" /></wx:TextTemplate></h2>
<wx:GroupBox id="GroupBox1" Title="Application" runat="server">
<p>Site: <wx:Label id="lblAddress" Bind="PlanningApplication.Address.FullAddress" runat="server" /><wx:Label id="lblParcel" Bind="PlanningApplication.Parcel.ParcelID" runat="server" /><wx:Label id="lblProperty" Bind="PlanningApplication.Property.PropertyID" runat="server" /></p>
<wx:TextTemplate id="Texttemplate4" runat="server"><wx:Button id="btnViewer" Text="View the application" Event="OnApplicationInfoViewer" runat="server" /></wx:TextTemplate>
<wx:Button id="btCheckStatus" Text="Check status" Event="OnCheckApplicationStatus" runat="server" />
</wx:GroupBox>
<wx:GroupBox id="GroupBox2" Title="Next" runat="server">
<wx:TextTemplate id="Texttemplate3" runat="server"><wx:Button id="btnPayFee" Text="Pay fees" Event="PayFee" runat="server" /></wx:TextTemplate>
<wx:TextTemplate id="ttGroupAdd" runat="server"><wx:Button id="btnGroupAdd" Text="Group Add: more applications like this one" Event="OnGroupAdd" runat="server" /><wx:Label id="lblGroupAdd" runat="server" /><wx:Label id="lblGroupPending" runat="server" /></wx:TextTemplate>
<p><wx:Button id="btnNewApp" Text="Start another application" Event="NewApp" runat="server" />
<wx:Button id="btnNewAppSame" Text="Start another with the same information" Event="NewAppSameInfo" runat="server" />
<wx:Button id="btnClose" Text="Close" Event="OnAfterSaveClose" runat="server" /></p>
<wx:UserControlContainer id="uccBulkAddApplications" runat="server" />
</wx:GroupBox>
</form></body></html>
