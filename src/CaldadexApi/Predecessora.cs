/*
 * Points to another task by building-unit id and task number, with a duration, its time unit and a
 * relation type.
 */
namespace WeltaRel.CaldadexApi
{
    public class Predecessora
    {
        public long taskBuildingUnitId { get; set; }
        public long taskNumber { get; set; }
        public double duration { get; set; }
        public string timeUnit { get; set; }
        public string relationType { get; set; }
    }
}
