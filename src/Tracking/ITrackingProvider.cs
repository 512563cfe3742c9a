/*
 * Declares Send, which takes an action's name and its data object.
 */
namespace WeltaRel.Tracking
{
    interface ITrackingProvider
    {
        void Send(string actionName, object data);
    }
}
