// Stand-in for the host's common CDR layer (see README.md): what the group add of any product
// calls on the common records: the application type and application of every product, links
// between applications of any products, and the copies of attachments and bonds.
using System;
using System.Collections;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR
{
	public partial interface ICommonApplicationType
	{
		string ApplicationType { get; set; }
		object PrimaryKey { get; set; }
	}

	public partial interface IApplication
	{
		int Account { get; set; }
		bool ProcessCollectionsRecursively { get; set; }
		Result GroupAddAttachments(IApplication source);
		Result GroupAddBonds(IApplication source);
	}

	public partial class Application
	{
		public int Account { get; set; }
		public bool ProcessCollectionsRecursively { get; set; }

		/// <summary>Copies the source's attachments: the stand-in host keeps no attachments, so there is none to copy.</summary>
		public Result GroupAddAttachments(IApplication source) { return Result.Success; }

		/// <summary>Copies the source's bonds: the stand-in host keeps no bonds, so there is none to copy.</summary>
		public Result GroupAddBonds(IApplication source) { return Result.Success; }
	}

	/// <summary>A link between two applications of any products.</summary>
	public partial interface IApplicationRelatedLink : IComponent
	{
		IApplication Application1 { get; }
		IApplication Application2 { get; }
		Result AddLink();
	}

	public partial class ApplicationRelatedLink : IApplicationRelatedLink
	{
		private readonly IApplication application1 = new Application(), application2 = new Application();
		public IApplication Application1 { get { return application1; } }
		public IApplication Application2 { get { return application2; } }

		public Result AddLink() { ApplicationRelatedLinkKey = 0; return Save(); }
	}

	public partial interface IApplicationRelatedLinkCollection
	{
		Result Load(DBOperativeCollection where);
	}

	public partial class ApplicationRelatedLinkCollection
	{
		public Result Load(DBOperativeCollection where) { Where = where; return Load(); }
	}
}

namespace Welririx.Property
{
	/// <summary>The link of an address to a parcel.</summary>
	public partial interface IAddressParcelLink
	{
		IAddress Address { get; }
		IParcel Parcel { get; }
	}

	public partial interface IAddress
	{
		IEnumerable AddressParcelLinks { get; }
	}

	public partial class Address
	{
		/// <summary>The stand-in's addresses are linked to no parcel.</summary>
		public IEnumerable AddressParcelLinks { get { return new IAddressParcelLink[0]; } }
	}

	public partial interface IParcel
	{
		IEnumerable AddressParcelLinks { get; }
	}

	public partial class Parcel
	{
		/// <summary>The stand-in's parcels are linked to no address.</summary>
		public IEnumerable AddressParcelLinks { get { return new IAddressParcelLink[0]; } }
	}

	/// <summary>The owners (contacts) of sites: the stand-in's sites record none.</summary>
	public partial interface IAddressContactLinkCollection { Result GetCurrentOwners(ArrayList contacts, int addressKey); }
	public partial interface IParcelContactLinkCollection { Result GetCurrentOwners(ArrayList contacts, int parcelKey, ref int primaryOwner); }
	public partial interface IPropertyInformationContactCollection { Result GetCurrentOwners(ArrayList contacts, int propertyKey, ref int primaryOwner); }

	public partial class AddressContactLinkCollection : IAddressContactLinkCollection
	{
		public Result GetCurrentOwners(ArrayList contacts, int addressKey) { return Result.NoDataFound; }
	}

	public partial class ParcelContactLinkCollection : IParcelContactLinkCollection
	{
		public Result GetCurrentOwners(ArrayList contacts, int parcelKey, ref int primaryOwner) { return Result.NoDataFound; }
	}

	public partial class PropertyInformationContactCollection : IPropertyInformationContactCollection
	{
		public Result GetCurrentOwners(ArrayList contacts, int propertyKey, ref int primaryOwner) { return Result.NoDataFound; }
	}
}
