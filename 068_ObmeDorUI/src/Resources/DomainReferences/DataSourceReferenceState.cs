/*
 * Reference state for a data source; it adds nothing and hands its domain id, resource id and name
 * to DomainReferenceState.
 */
using System;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;


namespace ObmeDor.UI.Resources.DomainReferences
{
    public class DataSourceReferenceState : DomainReferenceState, IDataSourceReferenceState
    {
        public DataSourceReferenceState(DomainObjectId id, Guid resourceId, string name) : base(id, resourceId, name)
        {

        }
    }
}
