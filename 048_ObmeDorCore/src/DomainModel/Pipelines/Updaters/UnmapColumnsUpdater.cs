/*
 * Adds each given column id to the step's unmapped-column settings, one call per id. An empty list
 * changes nothing.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  [SingleInstance(As = new[] { typeof(IUnmapColumnsUpdater) })]
  public class UnmapColumnsUpdater : IUnmapColumnsUpdater
  {
    public void UnmapColumns(IStep step, IReadOnlyList<ColumnId> columnIds)
    {
      columnIds.ForEach(c => step.UnmapTransformSettings.AddUnmappedColumn(c));
    }
  }
}
