/*
 * Holds a flat copy of a data source state's values as resource properties, refreshed by
 * UpdateFromData when the resource is created or persisted.
 */
using ObmeDor.Core.Source;
using ObmeDor.UI.Helper;
using Pelvazo.Collections;
namespace ObmeDor.UI.Resources;

public class DataSourceResourceProperties : IModellerResourceProperties
{
  public string? PackageId { get; set; }

  public Guid DataSourceId { get; set; }

  public bool IsOffline { get; set; }
  
  /// <summary>
  /// Alias of DataSourceId, compared against state ids to detect clashes when pasting.
  /// </summary>
  public Guid DomainId => DataSourceId;

  public bool ShouldDisplaySchema { get; set; }

  public string? DataSourceCode { get; set; }

  public Guid? DataGatewayId { get; set; }

  public bool UserDisabled { get; set; }

  public bool PipelineRetriesEnabled { get; set; }

  public int MinutesBetweenRetries { get; set; }

  public int NumberOfRetries { get; set; }

  public List<Guid> OAuthTokens { get; set; } = [];

  /// <summary>
  /// Overwrites every field except PackageId. The gateway id becomes null when the state has none,
  /// and OAuthTokens is replaced by a new list of the token values.
  /// </summary>
  public void UpdateFromData(IDataSourceState dataSource)
  {
    DataSourceId = dataSource.Id;
    IsOffline = dataSource.IsOffline;
    ShouldDisplaySchema = new SourceSchemaDisplaySchemaJudge().ShouldDisplaySchema(dataSource.SourceTables);
    DataSourceCode = dataSource.Code.Value;
    DataGatewayId = dataSource.DataGatewayId.Select(d => d.Value).OrNullable();
    UserDisabled = dataSource.UserDisabled;
    OAuthTokens = dataSource.OAuthTokens.Select(t => t.Value).ToList();
    PipelineRetriesEnabled = dataSource.PipelineRetriesEnabled;
    MinutesBetweenRetries = dataSource.MinutesBetweenRetries;
    NumberOfRetries = dataSource.NumberOfRetries;
  }
}
