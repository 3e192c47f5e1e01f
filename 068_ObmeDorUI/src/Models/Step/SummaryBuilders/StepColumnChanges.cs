/*
 * Bundles three read-only column lists, labelled added, deleted and changed, into one value.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.UI.Models.Step.SummaryBuilders;

/// <summary>
/// Equality calls each list's Equals, which for ordinary lists compares references, not elements.
/// </summary>
public record StepColumnChanges( 
  IReadOnlyList<IColumn> AddedColumns, 
  IReadOnlyList<IColumn> DeletedColumns, 
  IReadOnlyList<IColumn> ChangedColumns );
