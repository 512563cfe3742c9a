/*
 * Paging numbers for one page: count, offset and limit, as ints.
 */
namespace WeltaRel.CaldadexApi
{
    class ResultSetMetadata
    {
        public int count { get; set; }
        public int offset { get; set; }
        public int limit { get; set; }

    }
}
