/*
 * Registered as one shared instance, but each CreateChecker call builds a new checker with its own
 * progress state.
 */
using System.Collections.Generic;

using Autofac.AttributeExtensions;

using GarmeFen.Core.Resources;

namespace GarmeFen.Resources.Resolutions
{
    [SingleInstance(As = new[] { typeof(IResourceErrorCheckerFactory) })]
    public class ResourceErrorCheckerFactory : IResourceErrorCheckerFactory
    {
        public IResourceErrorChecker CreateChecker(IEnumerable<IResourceReference> references) => new ResourceErrorChecker(references);
    }
}
