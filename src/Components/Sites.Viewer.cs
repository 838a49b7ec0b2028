/*
 * Keeps a site inside its application's list of sites, with no table of its own, so adding,
 * updating and loading a site all go through the stored applications. Add loads the application by
 * the key the site holds, gives the site the list's next free key and saves the application with
 * the site added. LoadByKey and Update find the application by scanning the stored applications
 * for one whose sites include this site's key. After Add or LoadByKey, the site's
 * PlanningApplication holds only that application's key.
 */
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
		IPlanningApplication PlanningApplication { get; set; }
		Result Add();
		Result Update();
	}

	public partial class AssociatedProperty
	{
		private IPlanningApplication application = new PlanningApplication();

		/// <summary>The application, by its key.</summary>
		public IPlanningApplication PlanningApplication { get { return application; } set { application = value; } }

		/// <summary>Adds the site to its application (the application is saved with its sites).</summary>
		public Result Add()
		{
			PlanningApplication app = new PlanningApplication { PlanningApplicationKey = application.PlanningApplicationKey };
			Result r = app.LoadByKey();
			// A failed load is passed back as it is; a load that succeeds but finds nothing
			// becomes an error with code 1.
			if (!r.IsSuccess || r.IsNoDataFound) return r.IsSuccess ? new Result(1, ResultSeverity.Error, "The site's application is not found.") : r;
			AssociatedPropertyKey = app.AssociatedProperties.NextAvailableKey;
			// The site keeps a key-only application, not the loaded one that now holds the site in
			// its list.
			application = new PlanningApplication { PlanningApplicationKey = app.PlanningApplicationKey };
			app.AssociatedProperties.Add(this);
			return app.Save();
		}

		/// <summary>Replaces the site of the same key in its application.</summary>
		public Result Update() { return WithApplication((app, list) => { int i = list.FindIndex(p => p.AssociatedPropertyKey == AssociatedPropertyKey); if (i >= 0) list[i] = this; return i >= 0; }); }

		/// <summary>Loads the site by its key from the application that has it.</summary>
		public override Result LoadByKey()
		{
			// Applications are scanned in store order, and the first one whose sites include this
			// key wins.
			foreach (object o in Store.Table("PlanningApplication"))
			{
				IAssociatedProperty p = ((IPlanningApplication)o).AssociatedProperties.Cast<IAssociatedProperty>().FirstOrDefault(x => x.AssociatedPropertyKey == AssociatedPropertyKey);
				// The found site's values are copied into this instance, so the caller's object
				// becomes the loaded site.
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
				// The change works on a freshly loaded copy, and only a change that returns true
				// is saved; Update returns false when no site has this key, giving NoDataFound.
				return change(copy, (AssociatedPropertyCollection)copy.AssociatedProperties) ? copy.Save() : Result.NoDataFound;
			}
			return Result.NoDataFound;
		}
	}
}
