/*
 * Deletes a pipeline's date relationships whose single mapping uses one of the removed columns as
 * its foreign key, through the injected relationship mutator.
 */
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Relational;
using System.Collections.Generic;
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

/// <summary>
/// Removes date relationships whose single foreign key column has been removed from the pipeline.
/// </summary>
public class DateRelationshipRemover : IDateRelationshipRemover
{
  private readonly IPipelineRelationshipMutator _relationshipMutator;

  public DateRelationshipRemover(IPipelineRelationshipMutator relationshipMutator)
  {
    _relationshipMutator = relationshipMutator;
  }

  public void RemoveOrphanedDateRelationships(IPipeline pipeline, IEnumerable<ColumnId> removedColumns)
  {
    // The removed ids go into a set for the membership test, and ToArray collects the matches
    // before any deletion starts.
    var removedColumnsSet = removedColumns.ToHashSet();
    pipeline.CubeRelationships
      .Where(r => r.Mappings.IsSingular() && r.Mappings.Single().ForeignKey.ColumnId.IsIn(removedColumnsSet))
      .Where(IsDateRelationship)
      .ToArray()
      .ForEach(r => _relationshipMutator.DeleteRelationship(pipeline, r.Id));
  }

  private static bool IsDateRelationship(ICubeRelationship relationship)
  {
    // A relationship counts here only if its primary key pipeline resolves and has an
    // IFromDateSettingsLoader, and its mapping's primary key column is that loader's date key
    // column; Single() is reached only after the singular-mapping filter has run.
    var dateLoader = relationship.ResolvePrimaryKey()?.Loader as IFromDateSettingsLoader;
    return dateLoader is not null && IsDateMapping(relationship.Mappings.Single(), dateLoader.DateSettings.DateKeyColumn.Id);
  }

  private static bool IsDateMapping(ICubeRelationshipMapping mapping, ColumnId dateColumnId)
  {
    return mapping.PrimaryKey.ColumnId == dateColumnId;
  }
}
