/*
 * A base mediator that keeps the name and view given to its constructor and leaves interests and
 * handling to subclasses; OnRegister does nothing unless overridden.
 */
using IceEngine.Interfaces;

namespace IceEngine.Patterns
{
    public abstract class Mediator : IMediator
    {
        public string MediatorName { get; protected set; }
        public object ViewComponent { get; protected set; }

        public Mediator(string mediatorName, object viewComponent)
        {
            MediatorName = mediatorName;
            ViewComponent = viewComponent;
        }

        public abstract string[] ListNotificationInterests();
        public abstract void HandleNotification(INotification notification);

        public virtual void OnRegister()
        {
        }
    }
}
