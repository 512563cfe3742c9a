/*
 * Pairs a building id with a measurement number, both long.
 */
namespace WeltaRel.CaldadexApi
{
    class ProgressLog
    {
        public long buildingId { get; set; }
        public long measurementNumber { get; set; }
    }
}
