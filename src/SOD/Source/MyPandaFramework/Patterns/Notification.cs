/*
 * A notification whose name and body are set once by the constructor and only read afterwards.
 */
using IceEngine.Interfaces;

namespace IceEngine.Patterns
{
    public class Notification : INotification
    {
        public string Name { get; private set; }
        public object Body { get; private set; }

        public Notification(string name, object body)
        {
            Name = name;
            Body = body;
        }
    }
}
