/*
 * Holds one item's id, name and building type id and description, and formats itself for display.
 */
namespace WeltaRel.CaldadexApi
{
    class ObraApiResponse
    {
        public string id { get; set; }
        public string name { get; set; }
        public string buildingTypeId { get; set; }
        public string buildingTypeDescription { get; set; }

        public override string ToString()
        {
            // Id "7" and name "X" give "[7] X".
            return "[" + id + "] " + name;
        }
    }
}
