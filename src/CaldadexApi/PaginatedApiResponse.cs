/*
 * Generic page: the items in results, plus count, offset and limit in resultSetMetadata.
 */
using System.Collections.Generic;

namespace WeltaRel.CaldadexApi
{
    class PaginatedApiResponse<T>
    {
        public ResultSetMetadata resultSetMetadata { get; set; }
        public List<T> results { get; set; }
    }
}
