/*
 * Lists the client perspectives for a cube connection by converting each perspective in the
 * connection's cube configuration through the injected converter. A connection that carries no
 * configuration falls back to NullConfiguredCube.Instance rather than failing.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.Connections;

namespace GarmeFen.Presentation.CubeConfiguration
{
    [SingleInstance(As = new[] { typeof(ICubeConfigurationPerspectivesProvider) })]
    public class CubeConfigurationPerspectivesProvider : ICubeConfigurationPerspectivesProvider
    {
        private readonly IPerspectiveConverter perspectiveConverter;

        public CubeConfigurationPerspectivesProvider(IPerspectiveConverter perspectiveConverter)
        {
            this.perspectiveConverter = perspectiveConverter;
        }

        public IEnumerable<ClientPerspective> Get(ICubeConnectionInfo connection)
        {
            var configuration = ((connection as ICubeConnectionInfoWithConfiguration)?.CubeConfiguration) ?? NullConfiguredCube.Instance;
            // Select is deferred, so the converter runs only when the caller enumerates the
            // result.
            return configuration.Perspectives.Select(perspectiveConverter.BuildClientPerspective);
        }
    }
}
