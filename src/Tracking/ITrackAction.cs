/*
 * Describes a tracked action by its settable Name and the dynamic payload that Data returns.
 */
namespace WeltaRel.Tracking
{
    interface ITrackAction
    {
        string Name { get; set; }
        dynamic Data();
    }
}
