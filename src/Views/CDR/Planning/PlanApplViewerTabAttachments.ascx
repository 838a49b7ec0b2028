<%@ Control Language="C#" Inherits="Welririx.CDR.Planning.PlanApplViewerTabAttachments" %>
<p>Attachments are kept by the host's attachment service, which this stand-in does not hold.</p>
