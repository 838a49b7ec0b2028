using System;
using System.Linq;
using Welririx.AssetManagement;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Property;

namespace Welririx.CDR.Planning
{
	/// <summary>What the viewer shows and changes of a site of an application.</summary>
	public partial interface IAssociatedProperty
	{
		ApplicationSiteOption Type { get; set; }
		IParcel Parcel { get; set; }
		IPropertyInformation Property { get; set; }
		IAsset Asset { get; set; }
		IFloorDetail BuildingFloor { get; set; }
		IRoomDetail BuildingRoom { get; set; }
		double LinearFromFeet { get; set; }
		double LinearFromMeters { get; set; }
		double LinearToFeet { get; set; }
		double LinearToMeters { get; set; }
		IStatusCode SiteRelationship { get; set; }
		IStatusCode SiteStatus { get; set; }
		DateTime StartDateTime { get; set; }
		DateTime EndDateTime { get; set; }
		string Comments { get; set; }
		IPlanningApplication PlanningApplication { get; set; }
		/// <summary>The key of the site its type names.</summary>
		int SiteKey { get; }
		Result CopyFrom(object other);
		Result Add();
		Result Update();
		Result DeleteAssociatedProperty();
	}

	public partial class AssociatedProperty
	{
		private IParcel parcel = new Parcel();
		private IPropertyInformation property = new PropertyInformation();
		private IAsset asset = new Asset();
		private IFloorDetail floor = new FloorDetail();
		private IRoomDetail room = new RoomDetail();
		private IStatusCode relationship = new StatusCode();
		private IStatusCode siteStatus = new StatusCode();
		private IPlanningApplication application = new PlanningApplication();

		public ApplicationSiteOption Type { get; set; }
		public IParcel Parcel { get { return parcel; } set { parcel = value; } }
		public IPropertyInformation Property { get { return property; } set { property = value; } }
		public IAsset Asset { get { return asset; } set { asset = value; } }
		public IFloorDetail BuildingFloor { get { return floor; } set { floor = value; } }
		public IRoomDetail BuildingRoom { get { return room; } set { room = value; } }
		public double LinearFromFeet { get; set; }
		public double LinearFromMeters { get; set; }
		public double LinearToFeet { get; set; }
		public double LinearToMeters { get; set; }
		public IStatusCode SiteRelationship { get { return relationship; } set { relationship = value; } }
		public IStatusCode SiteStatus { get { return siteStatus; } set { siteStatus = value; } }
		public DateTime StartDateTime { get; set; }
		public DateTime EndDateTime { get; set; }
		public string Comments { get; set; }
		/// <summary>The application, by its key.</summary>
		public IPlanningApplication PlanningApplication { get { return application; } set { application = value; } }

		public int SiteKey
		{
			get
			{
				switch (Type)
				{
					case ApplicationSiteOption.Address: return Address.AddressKey;
					case ApplicationSiteOption.Parcel: return Parcel.ParcelKey;
					case ApplicationSiteOption.Property: return Property.PropertyKey;
					default: return Asset.AssetKey;
				}
			}
		}

		/// <summary>Adds the site to its application (the application is saved with its sites).</summary>
		public Result Add()
		{
			PlanningApplication app = new PlanningApplication { PlanningApplicationKey = application.PlanningApplicationKey };
			Result r = app.LoadByKey();
			if (!r.IsSuccess || r.IsNoDataFound) return r.IsSuccess ? new Result(1, ResultSeverity.Error, "The site's application is not found.") : r;
			AssociatedPropertyKey = app.AssociatedProperties.Cast<IAssociatedProperty>().Select(p => p.AssociatedPropertyKey).DefaultIfEmpty(0).Max() + 1;
			application = new PlanningApplication { PlanningApplicationKey = app.PlanningApplicationKey };
			app.AssociatedProperties.Add(this);
			return app.Save();
		}

		/// <summary>Replaces the site of the same key in its application.</summary>
		public Result Update() { return WithApplication((app, list) => { int i = list.FindIndex(p => p.AssociatedPropertyKey == AssociatedPropertyKey); if (i >= 0) list[i] = this; return i >= 0; }); }

		public Result DeleteAssociatedProperty() { return WithApplication((app, list) => list.RemoveAll(p => p.AssociatedPropertyKey == AssociatedPropertyKey) > 0); }

		/// <summary>Loads the site by its key from the application that has it.</summary>
		public override Result LoadByKey()
		{
			foreach (object o in Store.Table("PlanningApplication"))
			{
				IAssociatedProperty p = ((IPlanningApplication)o).AssociatedProperties.Cast<IAssociatedProperty>().FirstOrDefault(x => x.AssociatedPropertyKey == AssociatedPropertyKey);
				if (p != null) { Store.CopyInto(p, this); application = new PlanningApplication { PlanningApplicationKey = ((IPlanningApplication)o).PlanningApplicationKey }; return Result.Success; }
			}
			return Result.NoDataFound;
		}

		private Result WithApplication(Func<PlanningApplication, AssociatedPropertyCollection, bool> change)
		{
			foreach (object o in Store.Table("PlanningApplication").ToList())
			{
				PlanningApplication app = (PlanningApplication)o;
				if (!app.AssociatedProperties.Cast<IAssociatedProperty>().Any(p => p.AssociatedPropertyKey == AssociatedPropertyKey)) continue;
				PlanningApplication copy = new PlanningApplication { PlanningApplicationKey = app.PlanningApplicationKey };
				copy.LoadByKey();
				return change(copy, (AssociatedPropertyCollection)copy.AssociatedProperties) ? copy.Save() : Result.NoDataFound;
			}
			return Result.NoDataFound;
		}
	}

	public partial interface IAssociatedPropertyCollection
	{
		int PlanningApplication { get; set; }
		bool AutoLoad { get; set; }
		Result Clear();
		Result FindByKey(object key, ref IAssociatedProperty found);
	}

	public partial class AssociatedPropertyCollection
	{
		public int PlanningApplication { get; set; }
		public bool AutoLoad { get; set; }

		public new Result Clear() { base.Clear(); return Result.Success; }

		/// <summary>Loads the sites of the application PlanningApplication names.</summary>
		public override Result Load()
		{
			base.Clear();
			PlanningApplication app = new PlanningApplication { PlanningApplicationKey = PlanningApplication };
			if (PlanningApplication > 0 && app.LoadByKey().IsSuccess) AddRange(app.AssociatedProperties.Cast<IAssociatedProperty>());
			return Count == 0 ? Result.NoDataFound : Result.Success;
		}

		public Result FindByKey(object key, ref IAssociatedProperty found)
		{
			IAssociatedProperty p = this.FirstOrDefault(x => Store.ValuesEqual(x.AssociatedPropertyKey, key) || Convert.ToString(x.AssociatedPropertyKey) == Convert.ToString(key));
			if (p == null) return Result.NoDataFound;
			found = p;
			return Result.Success;
		}
	}
}
