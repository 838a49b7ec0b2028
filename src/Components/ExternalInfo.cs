using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;

namespace Welririx.CDR.Planning
{
	/// <summary>The application information another module's screen shows: the applications of an address or of a contractor.</summary>
	public partial interface IPlanningApplication
	{
		/// <summary>The stored applications whose primary or associated site is this application's address.</summary>
		Result LoadAPInfoByAddressKey(out DataSetPager info);
	}

	public partial class PlanningApplication
	{
		public Result LoadAPInfoByAddressKey(out DataSetPager info)
		{
			// The key is read once, before the search, so every stored application is compared
			// with the same address.
			int key = Address.AddressKey;
			// An application gives one row even when its primary address and several associated
			// sites all have the key.
			return APInfo(a => a.Address.AddressKey == key
				|| a.AssociatedProperties.Cast<IAssociatedProperty>().Any(p => p.Type == ApplicationSiteOption.Address && p.Address.AddressKey == key), out info);
		}

		/// <summary>One row an application: key, number, type, status (PLANAPPLSTATUS) and description.</summary>
		internal static Result APInfo(Func<PlanningApplication, bool> match, out DataSetPager info)
		{
			info = new DataSetPager();
			DataTablePager table = new DataTablePager("PlanningApplication");
			foreach (string column in new[] { "PLANAPPLKEY", "PLANAPPLNUMBER", "PLANAPPLTYPE", "PLANAPPLSTATUS", "DESCRIPTION" })
				table.Columns.Add(column, column == "PLANAPPLKEY" ? typeof(int) : typeof(string));
			foreach (PlanningApplication a in Store.Find("PlanningApplication", null).OfType<PlanningApplication>().Where(match))
				table.Rows.Add(a.PlanningApplicationKey, a.ApplicationNumber, a.ApplicationType.ApplicationType, a.PlanApplicationStatus.Code, a.Comments);
			info.Tables.Add(table);
			// The table is added even when empty, so callers always get one table. NoDataFound
			// tells them it has no rows.
			return table.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}

	public partial interface IApplicant
	{
		/// <summary>The stored applications that have an applicant with this applicant's contractor id.</summary>
		Result LoadAPInfoByContractorID(out DataSetPager info);
	}

	public partial class Applicant
	{
		public Result LoadAPInfoByContractorID(out DataSetPager info)
		{
			string id = Contact.Identity.ContractorId;
			// Ids are compared exactly, with case. An application with several matching applicants
			// still gives one row.
			return Welririx.CDR.Planning.PlanningApplication.APInfo(a => a.Applicants.Cast<IApplicant>().Any(p => p.Contact.Identity.ContractorId == id), out info);
		}
	}
}
