/*
 * A singleton hub that keeps mediators by name. SendNotification wraps a name and an optional body
 * in one Notification and passes it to each mediator that lists that name. Registering under a
 * name already in use replaces the earlier mediator, and then OnRegister runs.
 */
using System;
using System.Collections.Generic;
using IceEngine.Interfaces;

namespace IceEngine.Patterns
{
    public class Facade : IFacade
    {
        static IFacade instance;
        Dictionary<string, IMediator> mediators = new Dictionary<string, IMediator>();

        public static IFacade Instance
        {
            get { return instance ?? (instance = new Facade()); }
        }

        public void RegisterMediator(IMediator mediator)
        {
            mediators[mediator.MediatorName] = mediator;
            mediator.OnRegister();
        }

        public void SendNotification(string notificationName, object body = null)
        {
            INotification notification = new Notification(notificationName, body);
            // The copy lets the loop remove dead mediators, and lets handlers register new ones,
            // without breaking the enumeration.
            foreach (IMediator m in new List<IMediator>(mediators.Values))
            {
                // Unity's == makes a destroyed view equal null, so its mediator is unregistered
                // rather than notified.
                if (m.ViewComponent is UnityEngine.Object o && o == null)
                {
                    mediators.Remove(m.MediatorName);
                }
                else if (Array.IndexOf(m.ListNotificationInterests(), notificationName) >= 0)
                {
                    m.HandleNotification(notification);
                }
            }
        }
    }
}
