// Stand-in for the host's Resources module (see README.md): the contact entry other modules embed.
// Its boxes are the contact's names and contractor ID; on validation it keeps the contact (found by its names, else
// a new one) and hands its key to the component path its caller bound it to.
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;

namespace Welririx.Resources
{
	public partial class ContactControlApplet : ContainedVisualApplet
	{
		private const string ContactId = "Contact";
		protected override string PageUrl { get { return "/Resources/ContactControl.ascx"; } }

		private Contact Contact { get { return (Contact)CompList.GetByID(ContactId); } }
		/// <summary>The key of the contact entered.</summary>
		public int PrimaryKey { get { return Contact.ContactKey; } }
		public bool IsLicensed { get; set; }
		public bool Required { get { return RequiredControls.Contains("ebLastName"); } }

		protected override Result SetDefaultValues() { return CompList.Add(new Contact(), ContactId); }

		/// <summary>Shows the contact whose key the bound path of the caller's component holds.</summary>
		public Result InitViewEx(object key, string id, string bind, bool required, bool readOnly)
		{
			Result r = InitViewEx(key, id);
			SetRequired(required);
			SaveStateValue("Bind", bind);
			object k = bind == null || Parent == null ? null : AppletHost.BoundValue(Parent, bind);
			return r + LoadContact(k is int ? (int)k : 0);
		}

		public Result InitViewEx(object key, string id, string bind, object[] flags)
		{
			return InitViewEx(key, id, bind, flags != null && flags.Length > 0 && flags[0] is bool && (bool)flags[0], false);
		}

		public Result LoadContact(int key)
		{
			Contact.Clear();
			Contact.ContactKey = key;
			return key > 1 ? Contact.LoadByKey() : Result.Success;
		}

		public Result SetRequired(bool required)
		{
			if (required) RequiredControls.Add("ebLastName"); else RequiredControls.Remove("ebLastName");
			return Result.Success;
		}

		/// <summary>Keeps the contact entered (the stored one of the same names, else a new one) and gives its key to the caller's bound path.</summary>
		public override Result OnValidate()
		{
			Result r = KeepContact();
			if (r.IsSuccess) AppletHost.SetBound(Parent, (string)GetStateValue("Bind"), Contact.ContactKey);
			return r;
		}

		private Result KeepContact()
		{
			string first = (Contact.Identity.FirstName ?? "").Trim(), last = (Contact.Identity.LastName ?? "").Trim();
			if (last.Length == 0 && first.Length == 0)
			{
				if (Required) return new Result(1, ResultSeverity.Error, "The applicant's name is required.");
				Contact.ContactKey = 0;
				return Result.Success;
			}
			Contact same = Store.Table("Contact").OfType<Contact>().FirstOrDefault(c => string.Equals(c.Identity.FirstName, first, System.StringComparison.OrdinalIgnoreCase)
				&& string.Equals(c.Identity.LastName, last, System.StringComparison.OrdinalIgnoreCase));
			// the stored one of those names; a contractor ID typed is kept on it
			if (same != null) { Contact.ContactKey = same.ContactKey; return (Contact.Identity.ContractorId ?? "").Trim().Length == 0 ? Result.Success : Contact.Save(); }
			Contact.ContactKey = 0;
			return Contact.Save();
		}
	}
}
