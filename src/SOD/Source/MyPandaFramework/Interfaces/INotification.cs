/*
 * A named message with an optional payload, exposed read-only to whoever receives it.
 */
namespace IceEngine.Interfaces
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; }
    }
}
