<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.SearchPlanApplications" %>
<h2>Search Planning Applications</h2>
<wx:GroupBox id="gbSearchCriteria" Title="Application" runat="server">
<p><wx:EditBox id="ebAPNo" Caption="Application #" Bind="PlanningApplication.ApplicationNumber" runat="server" />
<wx:EditBox id="ebApplType" Caption="Type" Bind="PlanningApplication.ApplicationType.ApplicationType" Columns="8" runat="server" />
<wx:EditBox id="ebWorkType" Caption="Work type" Bind="PlanningApplication.WorkType.Code" Columns="8" Event="OnWorkTypePopup" runat="server" />
<wx:EditBox id="ebOccupancyType" Caption="Occupancy type" Bind="PlanningApplication.OccupancyType.Code" Columns="8" Event="OnOccupancyTypePopup" runat="server" />
<wx:EditBox id="ebPriority" Caption="Priority" Bind="PlanningApplication.Priority.Code" Columns="8" runat="server" /></p>
<p><wx:EditBox id="ebApplStatus" Caption="Status" Bind="PlanningApplication.PlanApplicationStatus.Code" Columns="8" Event="OnApplicationStatusPopup" runat="server" />
<wx:EditBox id="ebProcessState" Caption="Milestone" Bind="PlanningApplication.ProcessState.Code" Columns="8" Event="OnMileStonePopup" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="gbApplicant" Title="Applicant" runat="server">
<p><wx:DropDownBox id="ddbApplicantType" Caption="Applicant type" SelectedValue="0" runat="server">
<wx:DropDownItem id="ddiApplicantTypeNone" Value="0" Text="(any)" runat="server" />
<wx:DropDownItem Value="1" Text="Applicant" runat="server" />
<wx:DropDownItem Value="2" Text="Agent" runat="server" />
<wx:DropDownItem Value="3" Text="Owner" runat="server" />
</wx:DropDownBox>
<wx:EditBox id="ebLastName" Caption="Last name" Bind="PlanningApplication.Applicants.Contact.Identity.LastName" runat="server" />
<wx:EditBox id="ebFirstName" Caption="First name" Bind="PlanningApplication.Applicants.Contact.Identity.FirstName" runat="server" />
<wx:CheckBox id="cbPrimaryOnly" Text="Primary applicant only" runat="server" /></p>
</wx:GroupBox>
<wx:GroupBox id="gbSite" Title="Site" runat="server">
<p><wx:DropDownBox id="ddbLocationType" Caption="Search" SelectedValue="Y" runat="server">
<wx:DropDownItem Value="Y" Text="Application and associated sites" runat="server" />
<wx:DropDownItem Value="N" Text="Associated sites only" runat="server" />
</wx:DropDownBox></p>
<wx:UserControlContainer id="uccAddress" Applet="Welririx.Property.AddressSearchApplet" runat="server" />
<p><wx:EditBox id="ebParcelId" Caption="Parcel" Event="OnParcelPopup" runat="server" />
<wx:EditBox id="ebProperty" Caption="Property" Event="OnPropertyPopup" runat="server" /></p>
</wx:GroupBox>
<p><wx:Button id="button1" Text="Search" Event="OnSearch" runat="server" />
<wx:Button id="button2" Text="Clear" Event="OnClickClear" runat="server" /></p>
<wx:Grid id="gdSearch" Caption="Applications" Event="OnZoom" EventText="Open" runat="server">
<wx:GridColumn id="gcApplKey" Bind="PlanningApplication.PlanningApplicationKey" Header="Key" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gridColumn1" Bind="PlanningApplication.ApplicationNumber" Header="Application #" Zoom="Welririx.CDR.Planning.PlanApplicationViewerApplet" ZoomColumn="gcApplKey" runat="server" />
<wx:GridColumn id="gridColumn6" Bind="PlanningApplication.ApplicationType.ApplicationTypeKey" HideAlways="true" runat="server" />
<wx:GridColumn id="gridColumn2" Bind="PlanningApplication.ApplicationType.ApplicationType" Header="Type" runat="server" />
<wx:GridColumn id="gridColumn3" Bind="PlanningApplication.PlanApplicationStatus.Code" Header="Status" runat="server" />
<wx:GridColumn id="gridColumn4" Bind="PlanningApplication.ProcessState.Code" Header="Milestone" runat="server" />
<wx:GridColumn id="gridColumn5" Bind="PlanningApplication.Address.HouseNumber" Header="Street #" runat="server" />
<wx:GridColumn id="gridColumn10" Bind="PlanningApplication.Address.StreetName" Header="Street" runat="server" />
</wx:Grid>
<p>With the selected rows:
<wx:MenuCommand id="mcChangeStatusState" Text="Change Status/Milestone" Event="OnChangeStatusState" runat="server" />
<wx:MenuCommand id="mcChangeApplicationInfo" Text="Change AP Info" Event="OnChangeAPInfo" runat="server" />
<wx:MenuCommand id="mcChangeApplicants" Text="Change Applicants" Event="OnChangeApplicants" runat="server" />
<wx:MenuCommand id="mcChangeSiteProperty" Text="Change Site/Property" Event="OnChangeSitePropertyInfo" runat="server" />
<wx:MenuCommand id="mcChangeConditions" Text="Change Conditions" Event="OnChangePlanningConditions" runat="server" />
<wx:MenuCommand id="mcAddToGroup" Text="Add to Group" Event="OnAddToGroup" runat="server" />
<wx:MenuCommand id="mcSetParent" Text="Set Parent" Event="OnSetParent" runat="server" />
<wx:MenuCommand id="mcCopyConditions" Text="Copy Conditions" Event="OnCopyPlanningConditions" runat="server" />
<wx:MenuCommand id="mcRemoveFromGroup" Text="Remove from Group" Event="OnRemoveFromGroup" runat="server" />
<wx:MenuCommand id="mcDeleteApplication" Text="Delete Application" Event="OnDeleteApplication" runat="server" />
<wx:MenuCommand id="mcCreatePlanReview" Text="Create Review" Event="OnCreateReview" runat="server" />
<wx:MenuCommand id="mcCreateInspection" Text="Create Inspection" Event="OnCreateInspection" runat="server" />
<wx:MenuCommand id="mcCreateHearing" Text="Create Hearing" Event="OnCreateHearing" runat="server" /></p>
