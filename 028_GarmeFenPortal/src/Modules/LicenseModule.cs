/*
 * Dependency-injection module whose Load registers nothing with the builder.
 */
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Modules
{

    public class LicenseModule : Module
    {

        protected override void Load (ContainerBuilder builder)
        {
        }

    }

}
