namespace ObmeDor.Core.DomainModel.Pipelines.Loaders;

/// <summary>
/// The kind of a data entry column (what 068's DataEntryDataKind maps to one by one).
/// </summary>
public enum DataEntryKind
{
  Boolean,
  Date,
  Integer,
  Numeric,
  String,
  Picklist
}
