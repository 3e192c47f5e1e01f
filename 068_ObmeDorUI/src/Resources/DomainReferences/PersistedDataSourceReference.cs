/*
 * Data-source reference over resource type T. All resolution comes from PersistedDomainReference,
 * and the only constructor wraps an existing state object, so nothing is looked up at
 * construction.
 */
using System.Diagnostics;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.UI.Resources.Repository;

namespace ObmeDor.UI.Resources.DomainReferences
{
    [DebuggerDisplay("Reference to data source: {Name}")]
    public class PersistedDataSourceReference<T> : PersistedDomainReference<T, IDataSourceState, IDataSourceReferenceState> where T : ModellerResource<IDataSourceState>
    {
        public PersistedDataSourceReference(IResourceResolver repository, IDataSourceReferenceState state) 
            : base(repository, state)
        {
        }
    }
}
