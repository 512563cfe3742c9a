/*
 * Links a building unit and a task to a cumulative percentage, which may be null.
 */
namespace WeltaRel.CaldadexApi
{
    class ProgressLogItem
    {
        public long buildingUnitId { get; set; }
        public long taskId { get; set; }
        public double? cumulativePercentage { get; set; }
    }
}
