/*
 * Carries a loader's key columns to the UI: the primary key column id as a nullable string, plus
 * the key column references exactly as given.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.Step;

namespace ObmeDor.UI.Models.Loader;

[UsedInTypeScript]
public class KeyColumnsViewModel
{
  private readonly ColumnId primaryKeyColumnId;

  public KeyColumnsViewModel(
    ColumnId primaryKeyColumnId,
    IEnumerable<ColumnReferenceViewModel> keys)
  {
    this.primaryKeyColumnId = primaryKeyColumnId;
    this.Keys = keys;
  }

  /// <summary>
  /// A null column id yields null instead of throwing.
  /// </summary>
  [CanBeNull]
  public string? PrimaryKeyColumnId => primaryKeyColumnId?.Value;

  public IEnumerable<ColumnReferenceViewModel> Keys { get; private set; }
}
