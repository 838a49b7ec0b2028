<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<wx:GroupBox id="gbNextState" Title="Process next state" runat="server">
<p><wx:EditBox id="ebApplType" Caption="Application type" runat="server" /></p>
<p><wx:EditBox id="ebWorkType" Caption="Work type" runat="server" /></p>
<p><wx:EditBox id="ebPriority" Caption="Priority" runat="server" /></p>
<p><wx:EditBox id="ebNumOfRec" Caption="Records to commit" DataType="Integer" runat="server" /></p>
</wx:GroupBox>
