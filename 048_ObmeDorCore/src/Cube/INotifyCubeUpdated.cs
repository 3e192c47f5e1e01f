/*
 * A single parameterless Notify call that carries no data about what changed.
 */
namespace ObmeDor.Core.Cube
{
    public interface INotifyCubeUpdated
    {
        void Notify();
    }

}
