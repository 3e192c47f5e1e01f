/*
 * Root lifetime scope exposed as IContainer, adding no behaviour of its own.
 */
using SimpleInjector;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    internal class SimpleInjectorContainer : SimpleInjectorLifetimeScope, IContainer
    {
    }
}
