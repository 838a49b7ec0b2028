<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerTabEmployees" %>
<wx:GroupBox id="gbEmployee" Title="Employees" runat="server"><wx:Grid id="gEmployees" runat="server"><wx:GridColumn id="gcEmployee" Header="Employee" runat="server" /></wx:Grid></wx:GroupBox>
