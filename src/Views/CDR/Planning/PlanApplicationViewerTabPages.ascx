<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:TabPane id="tpApplInfo" runat="server">
<wx:TabPage id="tpgApplViewer1" Title="Job Description" Rule="Rule_swpJobDescription" runat="server" />
<wx:TabPage id="tpgApplDetails" Title="Application Details" Rule="Rule_swpApplicationDetails" runat="server" />
<wx:TabPage id="tpgReviews" Title="Reviews" Rule="Rule_swpReviews" runat="server" />
<wx:TabPage id="tpgInspections" Title="Inspections" Rule="Rule_swpInspections" runat="server" />
<wx:TabPage id="tbgHearings" Title="Hearings" Rule="Rule_swpHearings" runat="server" />
<wx:TabPage id="tpgConditions" Title="Conditions" Rule="Rule_swpConditions" runat="server" />
<wx:TabPage id="tpgFees" Title="Fees" Rule="Rule_swpFees" runat="server" />
<wx:TabPage id="tpgBonds" Title="Bonds" Rule="Rule_swpBonds" runat="server" />
<wx:TabPage id="tpgApplicants" Title="Applicants" Rule="Rule_swpApplicants" runat="server" />
<wx:TabPage id="tpgSites" Title="Sites" Rule="Rule_swpProperty" runat="server" />
<wx:TabPage id="tpgEmployees" Title="Employees" Rule="Rule_swpEmployees" runat="server" />
<wx:TabPage id="tpgRelatedRecords" Title="Related Records" Rule="Rule_swpRelatedRecords" runat="server" />
<wx:TabPage id="tpgLogs" Title="Logs" Rule="Rule_swpLogs" runat="server" />
<wx:TabPage id="tpgAttachments" Title="Attachments" Rule="Rule_swpAttachments" runat="server" />
</wx:TabPane>
