/*
 * Declares one call that shows a transient notification from a title and a text.
 */
namespace WyoRoad.Interfaces
{
    public interface ILocalNotifications
    {
        void SendTransientNotification(string title, string notification);
    }
}
