/*
 * Exposes one read-only ResourceProperties list for each kind of model sub-resource, eight kinds
 * in all, so callers can read each kind on its own without filtering a mixed list.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Resources
{
    public interface IModelSubResourcePropertiesProvider
    {
        /// <summary>
        /// Read-only lists, so callers can enumerate and index them but cannot add or remove
        /// entries through this interface.
        /// </summary>
        IReadOnlyList<ResourceProperties> Pipelines { get; }
        IReadOnlyList<ResourceProperties> DataSources { get; }
        IReadOnlyList<ResourceProperties> Roles { get; }
        IReadOnlyList<ResourceProperties> ProcessScripts { get; }
        IReadOnlyList<ResourceProperties> Calculations { get; }
        IReadOnlyList<ResourceProperties> CommonPipelineDefinitions { get;}
        IReadOnlyList<ResourceProperties> TableauDatasources { get; }
        IReadOnlyList<ResourceProperties> TableauWorkbooks { get; }
    }
}
