/*
 * A page of TaskApiResponse items with the shared paging metadata.
 */
namespace WeltaRel.CaldadexApi
{
    class TasksApiResponse : PaginatedApiResponse<TaskApiResponse>
    {
    }
}
