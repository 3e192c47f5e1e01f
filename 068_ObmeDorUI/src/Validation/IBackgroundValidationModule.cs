/*
 * Lets a module add its background validation registrations to a container builder.
 */
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Validation
{
    public interface IBackgroundValidationModule
    {
        void Register(ContainerBuilder builder);
    }
}
