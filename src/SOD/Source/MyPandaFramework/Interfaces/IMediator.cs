/*
 * What the facade needs from a mediator: the name it is stored under, a view, the notification
 * names it receives, a handler and a registration callback.
 */
namespace IceEngine.Interfaces
{
    public interface IMediator
    {
        string MediatorName { get; }
        object ViewComponent { get; }
        string[] ListNotificationInterests();
        void HandleNotification(INotification notification);
        void OnRegister();
    }
}
