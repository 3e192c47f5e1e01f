/*
 * Builds lookup settings for a new lookup column, each with a freshly generated column id and the
 * looked-up column's data type. The single-relationship overloads wrap the relationship in a
 * one-element path. The overload taking an IDatabaseObjectName also copies its database naming.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  [SingleInstance(As = new[] { typeof(ILookupSettingsFactory) })]
  public class LookupSettingsFactory : ILookupSettingsFactory
  {
    public ILookupSettings Create(IRelationshipState relationship,
                                  IColumn lookupColumn,
                                  DisplayName displayName) =>
      Create(new IRelationshipReferenceState[] { new RelationshipReferenceState(relationship) }, lookupColumn, displayName);

    // Each relationship reference becomes one lookup path part, in the order given. An empty
    // sequence yields an empty path.
    public ILookupSettings Create(IEnumerable<IRelationshipReferenceState> relationshipReferences,
                                  IColumn lookupColumn,
                                  DisplayName displayName) =>
      new LookupSettings(ColumnId.New(),
        relationshipReferences.Select(rr => new LookupPathPartState(rr)).ToArray(),
        lookupColumn, displayName, lookupColumn.DataType);

    public ILookupSettings Create(IRelationshipState relationship, IColumn lookupColumn,
                                  IDatabaseObjectName databaseObjectName)
    {
      ILookupSettings settings = Create(relationship, lookupColumn, databaseObjectName.Display);
      // The name starts from the display name only. These two steps add whether the display is
      // reused for the database and the separate database name.
      settings.Name = settings.Name.CloneAndSet(databaseObjectName.ShouldUseDisplayForDatabase);
      settings.Name = settings.Name.CloneAndSet(databaseObjectName.Database);
      return settings;
    }
  }
}
