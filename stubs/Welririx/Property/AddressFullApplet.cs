// Stand-in for the host's Property module (see README.md): the address entry other modules embed.
// Its boxes are the address's parts; on validation it finds the address in the register (else
// keeps a new one) and hands its key to the component path its caller bound it to, and the
// address itself to the caller's address that holds that path.
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;

namespace Welririx.Property
{
	public partial class AddressFullApplet : ContainedVisualApplet
	{
		private const string AddressId = "Address";
		protected override string PageUrl { get { return "/Property/AddressFull.ascx"; } }

		private Address Address { get { return (Address)CompList.GetByID(AddressId); } }
		/// <summary>The key of the address entered.</summary>
		public int PrimaryKey { get { return Address.AddressKey; } }
		public bool Required { get; set; }

		protected override Result SetDefaultValues() { return CompList.Add(new Address(), AddressId); }

		/// <summary>Shows the address whose key the bound path of the caller's component holds.</summary>
		public Result InitViewEx(object key, string id, string bind)
		{
			Result r = InitViewEx(key, id);
			SaveStateValue("Bind", bind);
			object k = Parent == null ? null : AppletHost.BoundValue(Parent, bind);
			return r + LoadAddressAdapter(k is int ? (int)k : 0);
		}

		public Result LoadAddressAdapter(int key)
		{
			Address.Clear();
			Address.AddressKey = key;
			return key > 1 ? Address.LoadByKey() : Result.Success;
		}

		public Result ClearAddress() { return Address.Clear(); }
		public Result SetRequired(bool required) { Required = required; return Result.Success; }

		/// <summary>Finds the address entered in the register (else keeps it as a new one) and gives its key to the caller's bound path; a valid address answers Information.</summary>
		public override Result OnValidate()
		{
			Result r = KeepAddress();
			string bind = (string)GetStateValue("Bind");
			if (r.IsSuccess && AppletHost.SetBound(Parent, bind, Address.AddressKey))
			{
				// the caller's address (the path's owner) is the one entered, in full (an emptied one is empty)
				Address owner = AppletHost.BoundValue(Parent, bind.Substring(0, bind.LastIndexOf('.'))) as Address;
				if (owner != null) Store.CopyInto(Address, owner);
			}
			return r.IsSuccess ? new Result(r.Code, ResultSeverity.Information, r.Description) : r;
		}

		private Result KeepAddress()
		{
			string number = (Address.HouseNumber ?? "").Trim(), street = (Address.StreetName ?? "").Trim(), city = (Address.City ?? "").Trim();
			if (street.Length == 0)
			{
				Address.AddressKey = 0;
				return Required || number.Length > 0 ? new Result(1, ResultSeverity.Error, "The street name of the address is required.") : Result.Success;
			}
			Address same = Store.Table("Address").Select(row => { Address a = new Address(); Store.CopyInto(row, a); return a; })
				.FirstOrDefault(a => string.Equals((a.HouseNumber ?? "").Trim(), number, System.StringComparison.OrdinalIgnoreCase)
					&& string.Equals((a.StreetName ?? "").Trim(), street, System.StringComparison.OrdinalIgnoreCase)
					&& (city.Length == 0 || string.Equals((a.City ?? "").Trim(), city, System.StringComparison.OrdinalIgnoreCase)));
			if (same != null) return LoadAddressAdapter(same.AddressKey);
			Address.AddressKey = 0;
			return Address.Save();
		}
	}
}
