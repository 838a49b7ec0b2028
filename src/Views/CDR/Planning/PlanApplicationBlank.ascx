<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p>The new applications get no site.</p>
