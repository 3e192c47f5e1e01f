/*
 * Declares one parameterless Start operation, with no result, for components.
 */
namespace Pelvazo.DependencyInjection
{
    public interface IStartable
    {
        void Start();
    }
}
