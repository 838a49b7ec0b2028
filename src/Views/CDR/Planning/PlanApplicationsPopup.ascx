<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplicationsPopup" %>
<h2>Application Popup</h2>
<wx:GroupBox id="gbSearchCriteria" Title="Application" runat="server">
<p><wx:EditBox id="ebAPNo" Caption="Application #" Bind="PlanningApplication.ApplicationNumber" runat="server" />
<wx:EditBox id="ebApplType" Caption="Type" Bind="PlanningApplication.ApplicationType.ApplicationType" Columns="8" runat="server" />
<wx:EditBox id="ebWorkType" Caption="Work type" Bind="PlanningApplication.WorkType.Code" Columns="8" Event="OnWorkTypePopup" runat="server" />
<wx:EditBox id="ebOccupancyType" Caption="Occupancy type" Bind="PlanningApplication.OccupancyType.Code" Columns="8" Event="OnOccupancyTypePopup" runat="server" />
<wx:EditBox id="ebApplStatus" Caption="Status" Bind="PlanningApplication.PlanApplicationStatus.Code" Columns="8" Event="OnApplicationStatusPopup" runat="server" /></p>
<p><wx:DropDownBox id="ddbApplicantType" Caption="Applicant type" SelectedValue="0" runat="server">
<wx:DropDownItem id="ddiApplicantTypeNone" Value="0" Text="(any)" runat="server" />
<wx:DropDownItem Value="2" Text="Agent" runat="server" />
<wx:DropDownItem Value="3" Text="Owner" runat="server" />
<wx:DropDownItem Value="4" Text="Other" runat="server" />
</wx:DropDownBox>
<wx:EditBox id="ebLastName" Caption="Applicant last name" Bind="PlanningApplication.Applicants.Contact.Identity.LastName" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="gbSite" Title="Site" runat="server">
<p><wx:DropDownBox id="ddbLocationType" Caption="Search" SelectedValue="Y" runat="server">
<wx:DropDownItem Value="Y" Text="Application and associated sites" runat="server" />
<wx:DropDownItem Value="N" Text="Associated sites only" runat="server" />
</wx:DropDownBox></p>
<wx:UserControlContainer id="uccAddress" Applet="Welririx.Property.AddressSearchApplet" runat="server" />
</wx:GroupBox>
<p><wx:Button id="button1" Text="Search" Event="OnSearch" runat="server" />
<wx:Button id="button2" Text="Clear" Event="OnClear" runat="server" />
<wx:Button id="button3" Text="Cancel" Event="OnCancel" runat="server" /></p>
<wx:Grid id="gdSearch" Caption="Applications" Event="OnSelect" EventText="Select" runat="server">
<wx:GridColumn id="gridColumn1" Bind="PlanningApplication.ApplicationNumber" Header="Application #" Key="true" runat="server" />
<wx:GridColumn id="gcApplKey" Bind="PlanningApplication.PlanningApplicationKey" HideAlways="true" runat="server" />
<wx:GridColumn id="gridColumn2" Bind="PlanningApplication.ApplicationType.ApplicationType" Header="Type" runat="server" />
<wx:GridColumn id="gridColumn3" Bind="PlanningApplication.PlanApplicationStatus.Code" Header="Status" runat="server" />
<wx:GridColumn id="gridColumn5" Bind="PlanningApplication.Address.HouseNumber" Header="Street #" runat="server" />
<wx:GridColumn id="gridColumn10" Bind="PlanningApplication.Address.StreetName" Header="Street" runat="server" />
</wx:Grid>
