/*
 * Turns a data source's state into a read-only summary of four categories, each holding one table
 * of property rows: source incremental load, warehouse and cube incremental load, preview and
 * profiling, and process settings. Build and every row helper are iterators. No row is created and
 * no time zone is looked up until the caller enumerates the result, and each enumeration rebuilds
 * the rows from the current state. Each row pairs a localized label with a value, string or
 * boolean node. Two helpers add or omit rows depending on a feature switch or a state flag.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using GarmeFen.Core;
using GarmeFen.Core.Localization;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.Source;
using ObmeDor.UI.Localization;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.DataSource;

/// <summary>
/// Registered as one shared instance serving IDataSourcePropertiesSummaryBuilder; its only captured
/// state is the time zone provider.
/// </summary>
[SingleInstance(As = [typeof(IDataSourcePropertiesSummaryBuilder)])]
public class DataSourcePropertiesSummaryBuilder(ITimeZoneProvider timeZoneProvider) : IDataSourcePropertiesSummaryBuilder
{
    /// <summary>
    /// Categories come out in a fixed order; the source category is given the time zone and
    /// timestamp settings separately, while the others read straight from the state.
    /// </summary>
    public IEnumerable<ISummaryNode> Build(IDataSourceState dataSource)
    {
        yield return new CategoryNode(ModellerText.SourceIncrementalLoad_Heading,
        [
            new TableNode(SourceIncrementalSettings(dataSource.SourceTimeZoneId, dataSource.IncrementalLoadSettings))
        ]);

        yield return new CategoryNode(ModellerText.WarehouseAndCubeIncrementalLoad_Heading,
        [
            new TableNode(WarehouseAndCubeIncrementalSettings(dataSource))
        ]);

        yield return new CategoryNode(DataSourceText.Header_PreviewSettings,
        [
            new TableNode(PreviewSettings(dataSource.PreviewSettings,dataSource.ProfileSettings))
        ]);

        yield return new CategoryNode(DataSourceText.Header_ProcessSettings,
        [
            new TableNode(ProcessSettings(dataSource))
        ]);
    }

    private IEnumerable<PropertyRowNode> SourceIncrementalSettings(BclTimeZoneId sourceTimeZone, ObmeDor.Core.IncrementalLoad.IncrementalLoadTimestampColumnSettings incrementalLoadSettings)
    {
        // The raw time zone id is the displayed value, and the caption adds a readable name beside
        // it.
        yield return new PropertyRowNode(ModelText.SourceTimeZone,
        [
            new ValueNode(sourceTimeZone.Value)
            {
                Caption = SourceTimeZoneCaption(sourceTimeZone)
            }
        ]);
        yield return new PropertyRowNode(ModellerText.TimestampIncrementalLoadSettings_ColumnName,
        [
            new StringNode(incrementalLoadSettings.ColumnName)
        ]);
        yield return new PropertyRowNode(ModellerText.TimestampIncrementalLoadSettings_ComparisonOperator,
        [
            new ValueNode(incrementalLoadSettings.ComparisonOperator.GetLocalized())
        ]);
        yield return new PropertyRowNode(ModellerText.TimestampIncrementalLoadSettings_LastValueExpression,
        [
            new StringNode(incrementalLoadSettings.LastValueExpression)
        ]);
    }

    private string SourceTimeZoneCaption(BclTimeZoneId sourceTimeZone)
    {
       // The model-time-zone id is checked first and answered with localized text, so it is never
       // passed to the provider; any other id is resolved and its BCL display name is shown.
       return sourceTimeZone.Value == UseModelTimeZoneParameter.Id
            ? ModelText.UseModelTimeZone
            : timeZoneProvider.GetTimeZoneInfo(sourceTimeZone).Bcl.DisplayName;
    }
    

    private static IEnumerable<PropertyRowNode> WarehouseAndCubeIncrementalSettings(IDataSourceState dataSourceState)
    {
        yield return new PropertyRowNode(ModellerText.IncrementalLoad_DefaultIncrementalType,
        [
            new ValueNode(dataSourceState.DefaultIncrementalType.GetLocalized())
        ]);

        yield return new PropertyRowNode(ModellerText.IncrementalLoad_QuickIncrementalType,
        [
            new ValueNode(dataSourceState.QuickIncrementalType.GetLocalized())
        ]);
    }


    private static IEnumerable<PropertyRowNode> PreviewSettings(ObmeDor.Core.DomainModel.Preview.PreviewSettings previewSettings, ProfileSettings profileSettings)
    {
        yield return new PropertyRowNode(DataSourceText.PreviewSettings_NumberOfPreviewRows,
            [new ValueNode(previewSettings.NumberOfRows.ToPlainString())]);

        yield return new PropertyRowNode(DataSourceText.ProfileAdditionalSources,
            [new BooleanNode(profileSettings.ProfileAdditionalSources)]);

        // The relationship-detection row appears only while the manual detection switch is off, so
        // this category has three rows with the switch off and two with it on.
        if (!ModellerCoreSwitch.ManualRelationshipDetection.Enabled)
        {
            yield return new PropertyRowNode(DataSourceText.DetectDataRelationships,
                [new BooleanNode(profileSettings.DetectDataRelationships)]);
        }
    }

    private static IEnumerable<PropertyRowNode> ProcessSettings(IDataSourceState state)
    {
        yield return new PropertyRowNode(DataSourceText.MaxParallelMaterializeSource,
            [new ValueNode(state.ProcessSettings.MaxParallelMaterializeSource.ToPlainString())]);

        yield return new PropertyRowNode(DataSourceText.PipelineRetriesEnabled,
            [new BooleanNode(state.PipelineRetriesEnabled)]);

        // Retry count and wait are shown only when retries are enabled: enabled gives four rows in
        // this category, disabled gives two.
        if (state.PipelineRetriesEnabled)
        {
            yield return new PropertyRowNode(DataSourceText.NumberOfRetries,
                [new ValueNode(state.NumberOfRetries.ToPlainString())]);

            // The value comes from MinutesBetweenRetries, so the number shown is in minutes.
            yield return new PropertyRowNode(DataSourceText.WaitBetweenPipelineRetries,
                [new ValueNode(state.MinutesBetweenRetries.ToPlainString())]);
        }
    }
}
