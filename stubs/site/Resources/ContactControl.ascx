<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<%-- Stand-in for the Welririx Resources module's contact entry (see README.md). --%>
<p><wx:EditBox id="ebFirstName" Caption="First name" Bind="Contact.Identity.FirstName" runat="server" />
<wx:EditBox id="ebLastName" Caption="Last name" Bind="Contact.Identity.LastName" runat="server" />
<wx:EditBox id="ebContractorId" Caption="Contractor ID" Bind="Contact.Identity.ContractorId" runat="server" /></p>
