<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanDetailBlankPage" %>
