<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><head><title>Group Add</title><link rel="stylesheet" href="<%= ResolveUrl("~/Host/site.css") %>"></head>
<body><form id="form1" runat="server">
<h1>Group Add: new applications from application <wx:Label id="lblSource" Bind="PlanningApplication.ApplicationNumber" runat="server" /></h1>
<%-- Building and Project are other products: their licences are never granted here, so the applet offers Planning only. --%>
<wx:GroupBox id="gbCreate" Title="Applications to create" runat="server">
<p><wx:DropDownBox id="ddbApplicantType" Caption="Product" runat="server">
  <wx:DropDownItem Value="Planning" Text="Planning" runat="server" />
</wx:DropDownBox>
<wx:EditBox id="APTypeEditBox" Caption="Application type (empty: the source's)" Bind="ApplicationTypeComponent.ApplicationType" Event="APTypePopupSearch" Change="OnApTypeChanged" runat="server" /></p>
<p><wx:DropDownBox id="ddbSite" Caption="Sites" Change="OnSelectSiteRule" runat="server">
  <wx:DropDownItem Value="None" Text="No site" runat="server" />
  <wx:DropDownItem Value="EnterPrimarySites" Text="One application for each site entered" runat="server" />
  <wx:DropDownItem Value="CopyPrimarySite" Text="Copy the source's primary site" runat="server" />
</wx:DropDownBox>
<wx:EditBox id="ebNumberToCreate" Caption="Number to create" DataType="Integer" runat="server" /></p>
<wx:UserControlContainer id="uccAddressParcel" runat="server" />
</wx:GroupBox>
<wx:GroupBox id="gbGroup" Title="Group and link" runat="server">
<p><wx:CheckBox id="cbCreateAsGroup" Text="Create as a group" Event="OnSelectCheckBox" DeselectEvent="OnDeSelectCheckBox" runat="server" />
<wx:EditBox id="ebApGroupName" Caption="Group name" Event="OnGroupNamePopup" runat="server" /></p>
<p><wx:CheckBox id="cbCreateLink" Text="Link each to the source as its child" Event="OnSelectCheckBox" DeselectEvent="OnDeSelectCheckBox" runat="server" />
<wx:EditBox id="ebCapacity" Caption="Capacity" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="gbCopy" Title="Copy from the source" runat="server">
<p><wx:CheckBox id="cbApData" Text="Application data" Event="OnSelectCheckBox" DeselectEvent="OnDeSelectCheckBox" runat="server" />
<wx:CheckBox id="cbApplicants" Text="Applicants" Event="OnSelectCheckBox" DeselectEvent="OnDeSelectCheckBox" runat="server" />
<wx:CheckBox id="cbDetails" Text="Details" Event="OnSelectCheckBox" DeselectEvent="OnDeSelectCheckBox" runat="server" />
<wx:CheckBox id="cbAssociated" Text="Associated sites" Event="OnSelectCheckBox" DeselectEvent="OnDeSelectCheckBox" runat="server" /></p>
<p><wx:CheckBox id="cbPlanCond" Text="Planning conditions" Event="OnSelectCheckBox" DeselectEvent="OnDeSelectCheckBox" runat="server" />
<wx:CheckBox id="cbPlanCopies" Text="Plan copies" Event="OnSelectCheckBox" DeselectEvent="OnDeSelectCheckBox" runat="server" />
<wx:CheckBox id="cbParentChild" Text="Parent/child links" Event="OnSelectCheckBox" DeselectEvent="OnDeSelectCheckBox" runat="server" />
<wx:CheckBox id="cbAttachments" Text="Attachments" Event="OnSelectCheckBox" DeselectEvent="OnDeSelectCheckBox" runat="server" />
<wx:CheckBox id="cbBonds" Text="Bonds" Event="OnSelectCheckBox" DeselectEvent="OnDeSelectCheckBox" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="btnCreate" Text="Create" Event="OnCreateApplicationGroup" runat="server" />
<wx:Button id="btnClose" Text="Close" Event="OnClose" runat="server" /></p>
</form></body></html>
