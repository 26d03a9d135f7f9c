/*
 * The hub's interface: it registers mediators and sends named notifications with an optional body.
 */
using IceEngine.Interfaces;

namespace IceEngine.Patterns
{
    public interface IFacade
    {
        void RegisterMediator(IMediator mediator);
        void SendNotification(string notificationName, object body = null);
    }
}
