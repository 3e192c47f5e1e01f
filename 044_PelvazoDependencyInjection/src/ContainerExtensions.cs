/*
 * Starts every IStartable the container resolves, copying the collection to a list first and then
 * calling Start on each in resolution order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.DependencyInjection
{
    public static class ContainerExtensions
    {
        public static void StartStartables(this IContainer container)
        {
            foreach (var startable in container.Resolve<IEnumerable<IStartable>>().ToList())
            {
                startable.Start();
            }
        }
    }
}
