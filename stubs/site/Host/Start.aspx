<%@ Page Language="C#" Inherits="Welririx.UI.Web.Host.StartPage" %>
