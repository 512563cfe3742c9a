/*
 * A page of FolgaApiResponse entries with the shared paging metadata.
 */
namespace WeltaRel.CaldadexApi
{
    class FolgasApiResponse : PaginatedApiResponse<FolgaApiResponse>
    {
    }
}
