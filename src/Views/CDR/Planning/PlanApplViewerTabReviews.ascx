<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:GroupBox id="gbPlanCopies" Title="Plan copies" runat="server">
<wx:Grid id="gPlanCopies" Bind="PlanningApplication.PlanCopies" runat="server">
<wx:GridColumn id="gcCopyKey" Bind="PlanCopy.PlanCopyKey" Key="true" HideAlways="true" runat="server" />
<wx:GridColumn id="gcCopyNo" Bind="PlanCopy.CopyNumber" Header="Copy #" runat="server" />
<wx:GridColumn id="gcCopyVersion" Bind="PlanCopy.Version" Header="Version" runat="server" />
<wx:GridColumn id="gcCopyStatus" Bind="PlanCopy.CopyStatusText" Header="Status" runat="server" />
<wx:GridColumn id="gcCopyLocation" Bind="PlanCopy.CurrentLocation.Code" Header="Location" runat="server" />
</wx:Grid>
<wx:TextTemplate id="ttApplicantCheckIn" runat="server"><wx:Button id="btnApplicantCheckIn" Text="Applicant Check In" Event="OnApplicantCheckIn" runat="server" /></wx:TextTemplate>
<wx:TextTemplate id="ttApplicantCheckOut" runat="server"><wx:Button id="btnApplicantCheckOut" Text="Applicant Check Out" Event="OnApplicantCheckOut" runat="server" /></wx:TextTemplate>
<wx:TextTemplate id="ttOutsourceCheckIn" runat="server"><wx:Button id="btnOutsourceCheckIn" Text="Outsource Check In" Event="OnOutsourceCheckIn" runat="server" /></wx:TextTemplate>
<wx:TextTemplate id="ttOutsourceCheckOut" runat="server"><wx:Button id="btnOutsourceCheckOut" Text="Outsource Check Out" Event="OnOutsourceCheckOut" runat="server" /></wx:TextTemplate>
<wx:TextTemplate id="ttChangeCopyInfo" runat="server"><wx:Button id="btnChangeCopyInfo" Text="Change Copy Information" Event="OnCopyInfo" runat="server" /></wx:TextTemplate>
<wx:TextTemplate id="ttCopyStatus" runat="server"><wx:Button id="btnCopyStatus" Text="Copy Status" Event="OnCopyStatus" runat="server" /></wx:TextTemplate>
</wx:GroupBox>
<wx:Grid id="gReviews" Caption="Reviews" Bind="PlanningApplication.Reviews" runat="server">
<wx:GridColumn id="gcReviewKey" Bind="ReviewKey" Key="true" Header="Review #" runat="server" />
<wx:GridColumn id="gcReviewType" Bind="TypeCode" Header="Type" runat="server" />
<wx:GridColumn id="gcReviewDate" Bind="ScheduledDate" Header="Date" runat="server" />
<wx:GridColumn id="gcReviewResult" Bind="ResultCode" Header="Result" runat="server" />
</wx:Grid>
<wx:Button id="lbRecordReviewResults" Text="Record Review Results" Event="OnRecordReviewResults" runat="server" />
