/*
 * Declares a module that adds container registrations used when printing.
 */
using Pelvazo.DependencyInjection;

namespace Pelvazo.Web.Core.Resources
{
    public interface IPrintModule
    {
        void ConfigureForPrint(ContainerBuilder builder);
    }
}
