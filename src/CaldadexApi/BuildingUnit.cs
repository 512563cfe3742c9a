/*
 * Holds only a long id.
 */
namespace WeltaRel.CaldadexApi
{
    class BuildingUnit
    {
        public long id { get; set; }
    }
}
