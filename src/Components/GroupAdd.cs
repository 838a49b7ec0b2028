using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Welririx.CDR;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Planning
{
	public partial class ApplicationType
	{
		string ICommonApplicationType.ApplicationType { get { return Code; } set { Code = value; } }
		public object PrimaryKey { get { return ApplicationTypeKey; } set { ApplicationTypeKey = Converter.CastToInt(value); } }
	}

	public partial interface IApplicationType
	{
		CDRAccountTypeConfiguration AccountTypeConfiguration { get; set; }
		CDRConstraintsEnum GetConstraintSetting(CDRConstraintControlEnum control);
	}

	public partial class ApplicationType
	{
		public CDRAccountTypeConfiguration AccountTypeConfiguration { get; set; }

		/// <summary>The type's setting of the constraint (code table Constraint); None when it sets none.</summary>
		public CDRConstraintsEnum GetConstraintSetting(CDRConstraintControlEnum control)
		{
			DBOperativeCollection where = new DBOperativeCollection();
			where.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ConstraintControlType", ComparisonOperator.Equal, control));
			where.Add(new IDOperativeByCommonID("CDR.Planning", "Constraint.ApplicationTypeKey.ApplicationTypeKey", ComparisonOperator.Equal, ApplicationTypeKey));
			Constraint c = new Constraint();
			Result r = c.Load(where);
			return r.IsSuccess && !r.IsNoDataFound ? c.Setting : CDRConstraintsEnum.None;
		}
	}

	public partial interface IApplicantCollection
	{
		Result CopyFrom(IEnumerable applicants, bool copyKeys);
	}

	public partial class ApplicantCollection
	{
		/// <summary>Adds a copy of each applicant; without copyKeys the copies are new applicants.</summary>
		public Result CopyFrom(IEnumerable applicants, bool copyKeys)
		{
			foreach (IApplicant a in applicants)
			{
				IApplicant copy = (IApplicant)Store.DeepCopy(a);
				if (!copyKeys) copy.ApplicantKey = 0;
				Add(copy);
			}
			return Result.Success;
		}
	}

	public partial interface IPlanningApplication
	{
		DateTime ApplicationDateTime { get; set; }
		DateTime COOIssuedDateTime { get; set; }
		Result CopySites(object target, CDRProductFamily family, bool copyAssociated, bool associatedOnly = false);
		Result GroupAppPlanningConditions(IPlanningApplication source);
		Result GroupAddPlanCopies(IPlanningApplication source);
		Result GroupAddParentChildLinks(ArrayList parentKeys, ArrayList childKeys);
		Result Clear();
	}

	public partial class PlanningApplication
	{
		/// <summary>Copies of conditions a group add gives the application, kept when it is added.</summary>
		private List<ICondition> groupConditions = new List<ICondition>();

		public DateTime ApplicationDateTime { get; set; }
		public DateTime COOIssuedDateTime { get; set; }

		/// <summary>
		/// Gives the target application (of any product) this one's sites: its primary site when it has
		/// one (unless associatedOnly), and its associated sites with copyAssociated (planning targets).
		/// The target's primary site is read from the store by its key.
		/// </summary>
		public Result CopySites(object target, CDRProductFamily family, bool copyAssociated, bool associatedOnly = false)
		{
			if (!associatedOnly)
			{
				object[] sites = { Address, Parcel, Property, Asset, BuildingFloor, BuildingRoom };
				string[] names = { "Address", "Parcel", "Property", "Asset", "BuildingFloor", "BuildingRoom" };
				if (Address.AddressKey > 1 || Parcel.ParcelKey > 1 || Property.PropertyKey > 1 || Asset.AssetKey > 1)
				{
					for (int i = 0; i < sites.Length; i++) Store.CopyInto(sites[i], Store.GetValue(target, names[i]));
					foreach (string n in new[] { "LinearFromFeet", "LinearFromMeters", "LinearToFeet", "LinearToMeters" }) Store.SetValue(target, n, Store.GetValue(this, n));
				}
				foreach (string n in new[] { "Address", "Parcel", "Property" })
				{
					IComponent site = Store.GetValue(target, n) as IComponent;
					object key = site == null ? null : Store.GetValue(site, n == "Property" ? "PropertyKey" : n + "Key");
					if (key != null && Converter.CastToInt(key) > 1) site.LoadByKey();
				}
			}
			IPlanningApplication planning = target as IPlanningApplication;
			if (copyAssociated && planning != null)
				foreach (IAssociatedProperty p in AssociatedProperties)
				{
					IAssociatedProperty copy = (IAssociatedProperty)Store.DeepCopy(p);
					copy.AssociatedPropertyKey = 0;
					planning.AssociatedProperties.Add(copy);
				}
			return Result.Success;
		}

		/// <summary>The source's conditions, as new ones of this application (kept when it is added).</summary>
		public Result GroupAppPlanningConditions(IPlanningApplication source)
		{
			foreach (ICondition c in source.Conditions)
			{
				Condition copy = new Condition { ConditionType = c.ConditionType, Comments = c.Comments };
				groupConditions.Add(copy);
			}
			return Result.Success;
		}

		/// <summary>Adds the conditions the group add gave the application, once it has its key.</summary>
		private Result AddGroupConditions()
		{
			Result r = Result.Success;
			foreach (ICondition c in groupConditions) r += AddCondition(c);
			groupConditions.Clear();
			return r;
		}

		/// <summary>The source's plan copies, as new copies of this application (kept when it is added).</summary>
		public Result GroupAddPlanCopies(IPlanningApplication source)
		{
			Result r = Result.Success;
			foreach (IPlanCopy c in source.PlanCopies)
				r += Application.PlanCopies.Add(new PlanCopy { CopyNumber = c.CopyNumber, CopyId = c.CopyId, Version = c.Version, PlanCopyType = c.PlanCopyType, CurrentLocation = c.CurrentLocation });
			return r;
		}

		/// <summary>Links this (added) application to the source's parents and children.</summary>
		public Result GroupAddParentChildLinks(ArrayList parentKeys, ArrayList childKeys)
		{
			Result r = Result.Success;
			foreach (int key in parentKeys) r += Link(key, PlanningApplicationKey);
			foreach (int key in childKeys) r += Link(PlanningApplicationKey, key);
			return r;
		}

		private static Result Link(int parentKey, int childKey)
		{
			ParentChildRelationship link = new ParentChildRelationship();
			link.ParentApplication.PlanningApplicationKey = parentKey;
			link.ChildApplication.PlanningApplicationKey = childKey;
			return link.AddParentChildRelationship();
		}

		/// <summary>Empties the application for the next one the group add fills.</summary>
		public Result Clear()
		{
			UserContext user = User;
			Store.CopyInto(new PlanningApplication(), this);
			User = user;
			return Result.Success;
		}
	}
}

namespace Welririx.CDR.Planning
{
	/// <summary>A link of a planning application to a project application.</summary>
	public partial interface IPlanningProjectApplication : IComponent
	{
		IPlanningApplication PlanningApplication { get; }
		Welririx.CDR.Project.IProjectApplication ProjectApplication { get; }
		Result CopyFrom(object other, bool copyKey = true, bool deep = false);
		Result AddPlanningProjectApplication();
	}

	[Serializable]
	public partial class PlanningProjectApplication : Component, IPlanningProjectApplication
	{
		private readonly IPlanningApplication planning = new PlanningApplication();
		private readonly Welririx.CDR.Project.IProjectApplication project = new Welririx.CDR.Project.ProjectApplication();
		public int PlanningProjectApplicationKey { get; set; }
		public IPlanningApplication PlanningApplication { get { return planning; } }
		public Welririx.CDR.Project.IProjectApplication ProjectApplication { get { return project; } }

		/// <summary>By its key, else the link of the same two applications.</summary>
		public override Result LoadByKey()
		{
			if (HasKey) return base.LoadByKey();
			object row = Store.Table(TableName).Find(r => Store.ValuesEqual(Store.GetPath(r, "PlanningApplication.PlanningApplicationKey"), planning.PlanningApplicationKey)
				&& Store.ValuesEqual(Store.GetPath(r, "ProjectApplication.ProjectApplicationKey"), project.ProjectApplicationKey));
			if (row == null) return Result.NoDataFound;
			Store.CopyInto(row, this);
			return Result.Success;
		}

		public Result AddPlanningProjectApplication() { PlanningProjectApplicationKey = 0; return Save(); }
	}
}
