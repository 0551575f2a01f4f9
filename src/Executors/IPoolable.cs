/*
 * ManagedExecutor calls these on a ManagedTask: Create for a new one, New on reuse, and Delete
 * before pooling it.
 */
namespace Executors
{
    public interface IPoolable
    {
        void Create();
        void New();
        void Delete();
    }
}
