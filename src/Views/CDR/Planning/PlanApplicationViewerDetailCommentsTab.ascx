<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplicationViewerDetailCommentsTab" %>
<wx:HTMLComments id="hcComments" runat="server" />
