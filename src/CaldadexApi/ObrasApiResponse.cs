/*
 * A page of ObraApiResponse items with the shared paging metadata.
 */
namespace WeltaRel.CaldadexApi
{
    class ObrasApiResponse : PaginatedApiResponse<ObraApiResponse>
    {
    }
}
