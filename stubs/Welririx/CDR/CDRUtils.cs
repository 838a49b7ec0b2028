// Stand-in for the common CDR code of the host (see README.md): the filter-code groups (the
// names the screens use for one group share its value).
namespace Welririx.CDR
{
	/// <summary>A filter-code group: which code (work type, occupancy type) is allowed under which parent code.</summary>
	public enum CDRFilterCodeGroupType
	{
		AppTypeWorkType = 1, Work = AppTypeWorkType, ApplicationTypeAndWorkType = AppTypeWorkType,
		WorkTypeOccupancyType = 2, OccupancyType = WorkTypeOccupancyType, WorkTypeAndOccupancyType = WorkTypeOccupancyType,
		AppTypeOccupancyType = 3, OccupancyTypeByAppType = AppTypeOccupancyType, AppTypeAndOccupancyType = AppTypeOccupancyType,
		WorkType = AppTypeWorkType, WORK_TYPE = AppTypeWorkType, OCCUPANCY_TYPE = WorkTypeOccupancyType, OccupancyClass = AppTypeOccupancyType
	}
}
