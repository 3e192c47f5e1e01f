/*
 * Converts a data source resource into the flat CDataSource shape used by Copilot, and writes an
 * edited CDataSource back onto the same resource. ToCopilotDataSource asks the metadata provider
 * which setting keys are sensitive and withholds their values. ApplyCopilotDataSource changes the
 * resource's state in place and hands retries, incremental load, connection settings and
 * parameters to private helpers. Setting values travel as strings: SerializeSettingValue formats
 * them and CreateUpdatedSetting parses them back by the existing setting's kind, so both must
 * agree on formats such as the "O" date form.
 */
using System.ComponentModel;
using System.Text.Json;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UI.Resources;
using Pelvazo.Text;

namespace ObmeDor.UI.Copilot.PipelineSummary;

/// <summary>
/// Autofac registers this as a single instance, so one serializer and its metadata provider are
/// shared by every caller. Apart from that provider it keeps no state.
/// </summary>
[SingleInstance]
public class DataSourceSerializer
{
    /// <summary>
    /// Gives the package metadata that each ToCopilotDataSource call uses to decide which setting
    /// values are withheld.
    /// </summary>
    private readonly ILatestDataSourceMetadataProvider dataSourceMetadataProvider;

    public DataSourceSerializer(ILatestDataSourceMetadataProvider dataSourceMetadataProvider)
    {
        this.dataSourceMetadataProvider = dataSourceMetadataProvider;
    }

    /// <summary>
    /// Builds the Copilot view in one pass, computing sensitive keys first because every setting's
    /// Value depends on them. Values that can be absent stay null: an empty timestamp column or
    /// last-value expression becomes null, and ConnectionStatus is null when there is no last known
    /// status.
    /// </summary>
    public CDataSource ToCopilotDataSource(DataSourceResource dataSourceResource)
    {
        var dataSource = dataSourceResource.Data;
        // All current setting keys are passed in so that, if the metadata lookup fails, every one
        // of them is treated as sensitive.
        var sensitiveKeys = GetSensitiveSettingKeys(dataSource.PackageId, dataSource.Settings.Settings.Select(s => s.Key));
        // Settings are sorted by key with an ordinal comparison, so their output order depends
        // neither on storage order nor on culture.
        return new CDataSource
        {
            ResourceId = dataSourceResource.Id,
            DataSourceId = dataSource.Id,
            Name = dataSourceResource.Name.DefaultCultureValue,
            Description = dataSourceResource.Description.DefaultCultureValue,
            DataSourceCode = dataSource.Code,
            PackageId = dataSource.PackageId,
            IsAdditionalDataSource = dataSourceResource.IsAdditionalDataSource(),
            IsOffline = dataSource.IsOffline,
            UserDisabled = dataSource.UserDisabled,
            DataGatewayName = dataSource.DataGatewayName,
            SourceTimeZoneId = dataSource.SourceTimeZoneId.Value,
            ProcessSettings = new CDataSourceProcessSettings
            {
                MaxParallelMaterializeSource = dataSource.ProcessSettings.MaxParallelMaterializeSource
            },
            RetrySettings = new CDataSourceRetrySettings
            {
                Enabled = dataSource.PipelineRetriesEnabled,
                MinutesBetweenRetries = dataSource.MinutesBetweenRetries,
                NumberOfRetries = dataSource.NumberOfRetries
            },
            DefaultPipelineIncrementalSettings = new CDataSourceDefaultPipelineIncrementalSettings
            {
                DefaultIncrementalType = dataSource.DefaultIncrementalType,
                QuickIncrementalType = dataSource.QuickIncrementalType,
                TimestampColumnName = dataSource.IncrementalLoadSettings.ColumnName.NullIfEmpty(),
                TimestampComparisonOperator = dataSource.IncrementalLoadSettings.ComparisonOperator,
                TimestampLastValueExpression = dataSource.IncrementalLoadSettings.LastValueExpression.NullIfEmpty(),
                AutoCreatedTimestampColumn = dataSource.AutoSourceLoadDefaults.CreatedTimestampColumn,
                AutoModifiedTimestampColumn = dataSource.AutoSourceLoadDefaults.ModifiedTimestampColumn
            },
            PreviewSettings = new CDataSourcePreviewSettings
            {
                NumberOfRows = dataSource.PreviewSettings.NumberOfRows
            },
            ProfileSettings = new CDataSourceProfileSettings
            {
                DetectDataRelationships = dataSource.ProfileSettings.DetectDataRelationships,
                ProfileAdditionalSources = dataSource.ProfileSettings.ProfileAdditionalSources
            },
            ProcessorArchitecture = dataSource.ProcessorArchitecture,
            Settings = dataSource.Settings.Settings
                .OrderBy(s => s.Key, StringComparer.Ordinal)
                .Select(s =>
                {
                    // If metadata lookup failed, every setting is treated as sensitive here.
                    var isSensitive = sensitiveKeys.Contains(s.Key);
                    // A sensitive setting is sent with a null Value and IsSensitive set.
                    // ApplySettings relies on that null to leave the stored value untouched.
                    return new CDataSourceConnectionSetting
                    {
                        Key = s.Key,
                        Value = isSensitive ? null : SerializeSettingValue(s),
                        IsSensitive = isSensitive
                    };
                })
                .ToArray(),
            Parameters = dataSource.UserParameters.Select(p => new CUserParameter
            {
                Id = p.Id,
                Name = p.Name,
                Description = p.Description,
                DataType = CopilotDataTypeHelper.Serialize(p.DataType),
                Value = p.Value
            }).ToArray(),
            ConnectionStatus = dataSource.LastKnownConnectionStatus?.Results.Select(r => new CDataSourceConnectionResult
            {
                Key = r.Key,
                Status = r.ResultType,
                Message = r.Message
            }).ToArray()
        };
    }

    /// <summary>
    /// Writes the editable fields of update onto the resource's state in place. Name, package,
    /// gateway, offline flag and connection status are emitted by ToCopilotDataSource but are not
    /// written back. The nested settings objects of update must be non-null, since their members
    /// are read directly.
    /// </summary>
    public void ApplyCopilotDataSource(DataSourceResource dataSourceResource, CDataSource update)
    {
        var state = dataSourceResource.Data;
        // The description is rebuilt only when its default-culture text changed, so an unchanged
        // description keeps its existing LocalizableString.
        if (update.Description != dataSourceResource.Description.DefaultCultureValue)
        {
            dataSourceResource.Description = new LocalizableString(update.Description);
        }

        // The code and time zone come back as plain strings and are wrapped again in their domain
        // types.
        state.Code = new DataSourceCode(update.DataSourceCode);
        state.SetProcessorArchitecture(update.ProcessorArchitecture);
        state.UserDisabled = update.UserDisabled;
        state.SourceTimeZoneId = new BclTimeZoneId(update.SourceTimeZoneId);
        state.ProcessSettings = new ProcessSettings(update.ProcessSettings.MaxParallelMaterializeSource);

        ApplyRetrySettings(state, update.RetrySettings);
        ApplyIncrementalSettings(state, update.DefaultPipelineIncrementalSettings);

        state.PreviewSettings = new ObmeDor.Core.DomainModel.Preview.PreviewSettings(update.PreviewSettings.NumberOfRows);
        state.ProfileSettings = new ProfileSettings(update.ProfileSettings.DetectDataRelationships, update.ProfileSettings.ProfileAdditionalSources);

        // Connection settings and parameters are merged key by key and id by id rather than
        // replaced wholesale.
        ApplySettings(state, update.Settings);

        ApplyParameters(state, update.Parameters);
    }

    /// <summary>
    /// Updates only settings the state already has, so an update can change values but never add
    /// settings.
    /// </summary>
    private static void ApplySettings(IDataSourceState state, CDataSourceConnectionSetting[] settings)
    {
        foreach (var s in settings)
        {
            if (s.Value == null)
            {
                continue; // sensitive fields have no value, skip them
            }

            // A key the state does not know is ignored rather than created.
            var existing = state.Settings.GetSetting(s.Key);
            if (existing == null)
            {
                continue;
            }

            // A null result means the text did not parse for the setting's kind, or the kind has
            // no arm in CreateUpdatedSetting. In either case the existing setting stays unchanged.
            var updated = CreateUpdatedSetting(existing, s.Value);
            if (updated != null)
            {
                state.UpdateSetting(updated);
            }
        }
    }

    /// <summary>
    /// Builds a replacement of the same setting kind from text, keeping the key and, for enum
    /// settings, the existing caption. Booleans accept what bool.TryParse accepts, for example
    /// "True". A character needs exactly one char, so "ab" gives null. Dates need the round-trip
    /// "O" form. The string-list and optioned kinds that SerializeSettingValue emits fall to the
    /// default arm and return null.
    /// </summary>
    private static IDataSourceSetting? CreateUpdatedSetting(IDataSourceSetting existing, string value) =>
        existing switch
        {
            IDataSourceStringSetting => new DataSourceStringSetting(existing.Key, value),
            IDataSourceBooleanSetting => bool.TryParse(value, out var b) ? new DataSourceBooleanSetting(existing.Key, b) : null,
            IDataSourceCharacterSetting => value.Length == 1 ? new DataSourceCharacterSetting(existing.Key, value[0]) : null,
            IDataSourceLongSetting => long.TryParse(value, out var n) ? new DataSourceLongSetting(existing.Key, n) : null,
            IDataSourceEnumSetting enumSetting => new DataSourceEnumSetting(existing.Key, enumSetting.Caption, value),
            IDataSourceFileSetting => new DataSourceFileSetting(existing.Key, value),
            IDataSourceDateTimeSetting => DateTime.TryParseExact(value, "O", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind, out var dt)
                ? new DataSourceDateTimeSetting(existing.Key, dt)
                : null,
            _ => null
        };

    private static void ApplyRetrySettings(IDataSourceState state, CDataSourceRetrySettings settings)
    {
        state.PipelineRetriesEnabled = settings.Enabled;
        state.MinutesBetweenRetries = settings.MinutesBetweenRetries;
        state.NumberOfRetries = settings.NumberOfRetries;
    }

    private static void ApplyIncrementalSettings(IDataSourceState state, CDataSourceDefaultPipelineIncrementalSettings settings)
    {
        state.DefaultIncrementalType = settings.DefaultIncrementalType;
        state.QuickIncrementalType = settings.QuickIncrementalType;
        var comparisonOperator = settings.TimestampComparisonOperator;
        // ToCopilotDataSource turns an empty column name or expression into null, and this turns
        // it back, so "" survives a round trip as "".
        state.IncrementalLoadSettings = new ObmeDor.Core.IncrementalLoad.IncrementalLoadTimestampColumnSettings(
            settings.TimestampColumnName ?? String.Empty,
            comparisonOperator,
            settings.TimestampLastValueExpression ?? String.Empty);
        state.AutoSourceLoadDefaults = new ObmeDor.Core.IncrementalLoad.Auto.AutoSourceLoadDefaults(
            settings.AutoCreatedTimestampColumn,
            settings.AutoModifiedTimestampColumn);
    }

    /// <summary>
    /// Makes the state's parameters match the update by id. It first removes ids the update lacks,
    /// then updates matching parameters in place and adds the rest.
    /// </summary>
    private static void ApplyParameters(IDataSourceState state, CUserParameter[] parameters)
    {
        var updatedIds = parameters.Select(p => p.Id).ToHashSet();

        // Remove parameters that are no longer in the update
        foreach (var removed in state.UserParameters.Select(p => p.Id).ToHashSet().Except(updatedIds))
        {
            // The ids being looped over were copied into a set before the loop, so removing
            // parameters here does not change the sequence being enumerated.
            state.RemoveParameter(removed);
        }

        foreach (var parameter in parameters)
        {
            // If the update holds the same id twice, the first occurrence is added and the second
            // then finds it and overwrites its fields, so the last one wins.
            var existing = state.UserParameters.FirstOrDefault(p => p.Id == parameter.Id);
            if (existing != null)
            {
                existing.Name = new ParameterName(parameter.Name);
                existing.Value = parameter.Value;
                existing.Description = parameter.Description;
                existing.DataType = CopilotDataTypeHelper.Parse(parameter.DataType);
            }
            else
            {
                state.AddParameter(new UserParameter(parameter.Id)
                {
                    Name = new ParameterName(parameter.Name),
                    Description = parameter.Description,
                    DataType = CopilotDataTypeHelper.Parse(parameter.DataType),
                    Value = parameter.Value
                });
            }
        }
    }

    /// <summary>
    /// Any failure while reading package metadata gives every key, so serialization still
    /// succeeds but no value is sent whose sensitivity is unknown.
    /// </summary>
    private HashSet<string> GetSensitiveSettingKeys(DataSourcePackageId packageId, IEnumerable<string> settingKeys)
    {
        try
        {
            // CancellationToken.None means the caller cannot cancel this lookup.
            var metadata = dataSourceMetadataProvider.GetMetadata(packageId, CancellationToken.None);
            // On success only the metadata's sensitive keys are returned, and settingKeys goes
            // unused.
            return metadata.SettingMetadataDefinitions.AllSettingsMetadata
                .Where(DataSource.IsSensitiveSettingMetadataJudge.IsSensitiveSetting)
                .Select(s => s.Key)
                .ToHashSet();
        }
        catch
        {
            return settingKeys.ToHashSet();
        }
    }

    /// <summary>
    /// Formats a setting value as the text sent in CDataSourceConnectionSetting. Lists become JSON
    /// arrays: a string list of a and b gives ["a","b"], and an optioned string list sends only
    /// each option's Value. Dates use the round-trip "O" form that CreateUpdatedSetting reads back,
    /// and any unmatched kind yields an empty string.
    /// </summary>
    private static string SerializeSettingValue(IDataSourceSetting setting) =>
        setting switch
        {
            IDataSourceStringSetting s => s.Value,
            IDataSourceBooleanSetting b => b.Value.ToString(),
            IDataSourceCharacterSetting c => c.Value.ToString(),
            IDataSourceLongSetting n => n.Value.ToPlainString(),
            IDataSourceDateTimeSetting dt => dt.Value.ToString("O"),
            IDataSourceEnumSetting e => e.Value,
            IDataSourceFileSetting f => f.Value,
            IDataSourceStringListSetting sl => JsonSerializer.Serialize(sl.Value),
            IDataSourceOptionedCharacterSetting oc => oc.Value.ToString(),
            IDataSourceOptionedLongSetting ol => ol.Value.ToPlainString(),
            IDataSourceOptionedStringSetting os => os.Value,
            IDataSourceOptionedStringListSetting osl => JsonSerializer.Serialize(osl.Value.Select(v => v.Value)),
            _ => string.Empty
        };
}
