<%@ Page Language="C#" Inherits="Welririx.UI.Web.Host.StartPage" %>
<!-- Stand-in for the Welririx host (see README.md): starts an applet by type name. -->
