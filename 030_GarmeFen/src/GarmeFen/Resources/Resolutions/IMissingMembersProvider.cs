/*
 * Connection resource provider for missing members. It exposes a schema remap forest, resource
 * references and a progress tracker, and has Initialize and Clear calls.
 */
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.ImportExport;
using GarmeFen.Resources.MissingMembers;

namespace GarmeFen.Resources.Resolutions
{
    [AllowLegacyDeserialization]
    public interface IMissingMembersProvider : IConnectionResourceProvider
    {
        ISchemaRemapForest SchemaRemapForest { get; }
        IEnumerable<IResourceReference> References { get; }
        IMissingMembersProgressTracker ProgressTracker { get; }
        void Initialize();
        void Clear();
    }
}
