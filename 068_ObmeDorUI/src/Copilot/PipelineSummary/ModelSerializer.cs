/*
 * Converts a model resource to and from its copilot form, CModel. ToCopilotModelConfiguration maps
 * model state into nested settings objects and turns several boolean flags into enums.
 * ApplyCopilotUpdateModel first rejects changes to the ids, the name and the semantic layer type,
 * then writes the description, reporting, processing and profiling settings and the user
 * parameters back onto the state. The injected time zone and culture providers are used only to
 * check new reporting values. Database settings are written out but never read back.
 */
using System.Linq;

using Autofac.AttributeExtensions;

using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Copilot;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Copilot.PipelineSummary;

[SingleInstance]
public class ModelSerializer
{
    /// <summary>
    /// Source of known time zones, checked before a new reporting time zone is accepted.
    /// </summary>
    private readonly ITimeZoneProvider _timeZoneProvider;
    private readonly ICulturesProvider _culturesProvider;

    public ModelSerializer(ITimeZoneProvider timeZoneProvider, ICulturesProvider culturesProvider)
    {
        _timeZoneProvider = timeZoneProvider;
        _culturesProvider = culturesProvider;
    }

    /// <summary>
    /// Produces a detached snapshot in which names and descriptions carry only the default culture
    /// value and parameter data types are in their copilot string form.
    /// </summary>
    public CModel ToCopilotModelConfiguration(ModelResource modelResource)
    {
        var state = modelResource.Data;

        // ForceWarehouseOnly true appears as CSemanticLayer.None and OptimizeForWarehouseReporting
        // true as OptimizedForWarehouse; ApplyReportingSettings maps both back.
        // TabularMeasureNaming is null unless the model is tabular.
        return new CModel
        {
            ResourceId = modelResource.Id,
            ModelId = state.Id,
            Name = modelResource.Name.DefaultCultureValue,
            Description = modelResource.Description.DefaultCultureValue,
            SemanticLayerType = state.SemanticLayerType,
            ReportingSettings = new()
            {
                TimeZoneId = state.TimeZoneId,
                DefaultCulture = state.DefaultCultureName,
                SemanticLayer = state.ForceWarehouseOnly ? CSemanticLayer.None : CSemanticLayer.Default,
                WarehouseDesign = state.OptimizeForWarehouseReporting ? CWarehouseDesign.OptimizedForWarehouse : CWarehouseDesign.Default,
                DeployCalculations = state.DeployCalculations,
                EnableOData = state.EnableOData,
                TabularMeasureNaming = state.SemanticLayerType == SemanticLayerType.Tabular
                    ? state.MeasuresHaveNamePriorityInTabular ? CTabularMeasureNaming.Default : CTabularMeasureNaming.Legacy
                    : null,
            },
            DatabaseSettings = new CModelDatabaseSettings
            {
                DatabaseName = state.DatabaseName,
                CompatibilityMode = state.ProcessOptions.CompatibilityMode.ToString(),
                Collation = state.LastKnownCollation.ToString()
            },
            ProcessSettings = new()
            {
                MaxParallelMaterializeSource = state.ProcessOptions.MaxParallelMaterializeSource,
                MaxParallelMaterializeResult = state.ProcessOptions.MaxParallelMaterializeResult,
                SkipOfflineDataSources = state.ProcessOptions.SkipOfflineDataSourcesWhenProcessing
            },
            ProfileSettings = new()
            {
                UseProcessedDataIfAvailable = state.ProfileOptions.UseProcessedDataIfAvailable
            },
            Parameters = state.UserParameters.Select(p => new CUserParameter
            {
                Id = p.Id,
                Name = p.Name,
                Description = p.Description,
                DataType = CopilotDataTypeHelper.Serialize(p.DataType),
                Value = p.Value
            }).ToArray()
        };
    }

    /// <summary>
    /// The four identity checks throw InvalidToolUsageException before anything is written; the
    /// later time zone and culture checks can throw after the description has already been
    /// replaced.
    /// </summary>
    public void ApplyCopilotUpdateModel(ModelResource modelResource, CModel update)
    {
        var state = modelResource.Data;

        if (modelResource.Id != update.ResourceId)
        {
            throw new InvalidToolUsageException("Cannot update the resource ID");
        }

        if (modelResource.Data.Id != update.ModelId)
        {
            throw new InvalidToolUsageException("Cannot update the model ID");
        }

        if (modelResource.Name.DefaultCultureValue != update.Name)
        {
            throw new InvalidToolUsageException("This resource can only be renamed in the UI.");
        }

        if (modelResource.Data.SemanticLayerType != update.SemanticLayerType)
        {
            throw new InvalidToolUsageException("The semantic layer type cannot be updated.");
        }

        if (modelResource.Description.DefaultCultureValue != update.Description)
        {
            modelResource.Description = new LocalizableString(update.Description);
        }

        // Only these sections are applied; the update's DatabaseSettings are ignored.
        ApplyReportingSettings(state, update.ReportingSettings);
        ApplyProcessingSettings(state, update.ProcessSettings);
        ApplyProfilingSettings(state, update.ProfileSettings);
        ApplyParameters(state, update.Parameters);
    }

    private void ApplyReportingSettings(IModelState state, CModelReportingSettings update)
    {
        // Time zone and culture are only validated when they differ from the stored values, so a
        // stored value unknown to the providers still passes if left unchanged.
        if (state.TimeZoneId.Value != update.TimeZoneId)
        {
            // A new time zone must match the BCL id of one of the provider's time zones.
            if (_timeZoneProvider.TimeZones.None(tz => tz.Bcl.Id == update.TimeZoneId))
            {
                throw new InvalidToolUsageException($"Tried to set reporting time zone to unknown time zone '{update.TimeZoneId}'");
            }

            state.TimeZoneId = new BclTimeZoneId(update.TimeZoneId);
        }

        if (state.DefaultCultureName != update.DefaultCulture)
        {
            if (_culturesProvider.AllCultures.None(c => c.Name == update.DefaultCulture))
            {
                throw new InvalidToolUsageException($"Tried to set default culture to unknown culture '{update.DefaultCulture}'");
            }

            state.DefaultCultureName = update.DefaultCulture;
        }

        // These four flags are always overwritten, whether or not the update changed them.
        state.DeployCalculations = new DeployCalculations(update.DeployCalculations);
        state.EnableOData = new EnableOData(update.EnableOData);
        state.ForceWarehouseOnly = new ForceWarehouseOnly(update.SemanticLayer == CSemanticLayer.None);
        state.OptimizeForWarehouseReporting = new OptimizeForWarehouse(update.WarehouseDesign == CWarehouseDesign.OptimizedForWarehouse);

        // A null naming, or a model that is not tabular, leaves the stored naming setting
        // untouched.
        if (update.TabularMeasureNaming != null && state.SemanticLayerType == SemanticLayerType.Tabular)
        {
            state.MeasuresHaveNamePriorityInTabular = new MeasuresHaveNamePriorityInTabular(update.TabularMeasureNaming == CTabularMeasureNaming.Default);
        }
    }

    /// <summary>
    /// Builds a new ModelProcessOptions from the update but keeps the current CompatibilityMode,
    /// which the update cannot change.
    /// </summary>
    private static void ApplyProcessingSettings(IModelState state, CModelProcessingSettings update)
    {
        state.ProcessOptions = new ModelProcessOptions(update.MaxParallelMaterializeSource, update.MaxParallelMaterializeResult, update.SkipOfflineDataSources, state.ProcessOptions.CompatibilityMode);
    }
    
    /// <summary>
    /// Changes the flag on the existing profile options object in place.
    /// </summary>
    private static void ApplyProfilingSettings(IModelState state, CModelProfilingSettings settings)
    {
        state.ProfileOptions.UseProcessedDataIfAvailable = settings.UseProcessedDataIfAvailable;
    }

    /// <summary>
    /// Syncs parameters by id: stored ids absent from the update are removed, matching ids are
    /// updated in place, and unknown ids are added.
    /// </summary>
    private static void ApplyParameters(IModelState state, CUserParameter[] parameters)
    {
        // ToList takes the ids up front, so the removal loop does not enumerate UserParameters
        // while RemoveParameter changes it.
        var removedParameters = state.UserParameters.Select(p => p.Id).Except(parameters.Select(p => p.Id)).ToList();

        foreach (var parameter in removedParameters)
        {
            state.RemoveParameter(parameter);
        }

        foreach (var parameter in parameters)
        {
            var existing = state.UserParameters.FirstOrDefault(p => p.Id == parameter.Id);

            if (existing is not null)
            {
                // All four fields are overwritten, with the data type parsed back from its copilot
                // string form.
                existing.Name = new ParameterName(parameter.Name);
                existing.Value = parameter.Value;
                existing.Description = parameter.Description;
                existing.DataType = CopilotDataTypeHelper.Parse(parameter.DataType);
            }
            else
            {
                // A new parameter keeps the id given in the update.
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
}
