<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplicationBlank" %>
<p>The new applications get no site.</p>
