/*
 * Declares three ways to build ILookupSettings for a lookup column. The first uses one
 * relationship state and a display name. The second uses a sequence of relationship references and
 * a display name. The third uses one relationship state and a database object name in place of the
 * display name.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    public interface ILookupSettingsFactory
    {
        ILookupSettings Create(IRelationshipState relationship, IColumn lookupColumn, DisplayName displayName);

        ILookupSettings Create(IEnumerable<IRelationshipReferenceState> relationshipReferences, IColumn lookupColumn, DisplayName displayName);

        ILookupSettings Create(IRelationshipState relationship, IColumn lookupColumn, IDatabaseObjectName databaseObjectName);
    }
}
