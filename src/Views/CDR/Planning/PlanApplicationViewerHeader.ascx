<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p><label>Application #</label><wx:Label id="lblAPNo" Bind="PlanningApplication.ApplicationNumber" runat="server" /></p>
<p><label>Type</label><wx:Label id="lblApplicationType" Bind="PlanningApplication.ApplicationType.ApplicationType" runat="server" /> <wx:Label id="lblApplTypeDesc" Bind="PlanningApplication.ApplicationType.Description" runat="server" /></p>
<p><label>Status</label><wx:Label id="labelAppStat1" runat="server" /></p>
<p><label>Milestone</label><wx:Label id="labelAppStat2" runat="server" /></p>
<p><label>Fees</label><wx:Label id="labelAppStat3" runat="server" /></p>
<p><label>Primary applicant</label><wx:Label id="lblPrimaryAppl" Bind="PrimaryApplicant.Name" runat="server" /></p>
<p><label>Site</label></p><wx:UserControlContainer id="uccPrimarySiteBrowser" runat="server" />
