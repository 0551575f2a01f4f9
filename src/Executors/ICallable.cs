/*
 * A call yielding a T, which Future.Run runs and whose exceptions it catches.
 */
namespace Executors
{
    public interface ICallable<T>
    {
        T Call();
    }
}
