// Stand-in for the common CDR code of the host (see README.md): filter-code groups and the
// checks of a code against the filter codes (table FilterCode: ProductFamily, GroupType, Parent, Code).
using System;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.CDR
{
	/// <summary>A filter-code group: which code (work type, occupancy type) is allowed under which parent code.</summary>
	public enum CDRFilterCodeGroupType
	{
		AppTypeWorkType = 1, Work = AppTypeWorkType, ApplicationTypeAndWorkType = AppTypeWorkType,
		WorkTypeOccupancyType = 2, OccupancyType = WorkTypeOccupancyType, WorkTypeAndOccupancyType = WorkTypeOccupancyType,
		AppTypeOccupancyType = 3, OccupancyTypeByAppType = AppTypeOccupancyType, AppTypeAndOccupancyType = AppTypeOccupancyType,
		WorkType = 4, WORK_TYPE = WorkType, OCCUPANCY_TYPE = 5, OccupancyClass = 6
	}

	public static partial class CDRUtils
	{
		/// <summary>
		/// True when the code is one of the group's filter codes under the parent code; a parent
		/// with no filter codes allows every code of the group's code table.
		/// </summary>
		public static bool ValidateFilterCode(CDRProductFamily family, CDRFilterCodeGroupType group, string parent, string code, UserContext user)
		{
			var rows = Store.Table("FilterCode").Where(r => Same(Store.GetValue(r, "ProductFamily"), typeof(CDRProductFamily), family)
				&& Same(Store.GetValue(r, "GroupType"), typeof(CDRFilterCodeGroupType), group)
				&& string.Equals(Convert.ToString(Store.GetValue(r, "Parent")), (parent ?? "").Trim(), StringComparison.OrdinalIgnoreCase)).ToList();
			string table = group == CDRFilterCodeGroupType.AppTypeWorkType || group == CDRFilterCodeGroupType.WorkType ? "WorkType" : "OccupancyType";
			return (rows.Count > 0 ? rows : Store.Table(table)).Any(r => string.Equals(Convert.ToString(Store.GetValue(r, "Code")), (code ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>The work type under the application type, and the occupancy type under the work type.</summary>
		public static bool ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily family, string appType, string workType, string occType, UserContext user)
		{
			return ValidateFilterCode(family, CDRFilterCodeGroupType.AppTypeWorkType, appType, workType, user)
				&& ValidateFilterCode(family, CDRFilterCodeGroupType.WorkTypeOccupancyType, workType, occType, user);
		}

		private static bool Same(object stored, Type enumType, object value)
		{
			string s = Convert.ToString(stored);
			return s != null && Enum.IsDefined(enumType, s) && Convert.ToInt32(Enum.Parse(enumType, s)) == Convert.ToInt32(value);
		}
	}
}
