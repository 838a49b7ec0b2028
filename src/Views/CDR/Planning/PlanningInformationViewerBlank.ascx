<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p>Search for an application to view it.</p>
