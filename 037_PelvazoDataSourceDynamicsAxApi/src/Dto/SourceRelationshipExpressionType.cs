namespace Pelvazo.DataSource.DynamicsAx.Api.Dto
{
  /// <summary>
  /// Members have implicit values, so adding a member anywhere but last renumbers the ones after
  /// it.
  /// </summary>
  public enum SourceRelationshipExpressionType
  {
    /// <summary>
    /// Relationship expression without quotes and without expression variables. Used for related columns in current table.
    /// </summary>
    Column,
    /// <summary>
    /// Relationship expression is an uppercase version of the column
    /// </summary>
    CaseInsensitiveColumn,
    /// <summary>
    /// Relationship expression with quotes and without expression variables. Used for related columns in the relationship table.
    /// </summary>
    Literal,
    /// <summary>
    /// Relationship expression does not contain quotes and has expression variables. Used for related columns in current table corresponding to _parm tables.
    /// </summary>
    Parameter
  }
}
