/*
 * Builds a summary tree for a scheduled process configuration: one ProcessConfigurationNode that
 * holds a single table of property rows. Build is the entry point. Properties yields the rows in a
 * fixed order: enabled options, selected data sources, pipelines, database scripts, the two
 * parallelism limits, the schedule and, when set, the email setting. Each selection row shows
 * "All" when its flag is set. Otherwise it lists the matching resources sorted by name, or shows
 * "None" when nothing matches. The option rows also consult the injected cloud setting and
 * warehouse-only judge, and the schedule rows come from the injected schedule builder.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.Role;
using ObmeDor.UI.Models.Shared;
using ObmeDor.UI.Processing;
using ObmeDor.UI.Resources;
using Pelvazo.Primitives;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelProcess;

public class ProcessConfigurationSummaryBuilder : IProcessConfigurationSummaryBuilder
{
    /// <summary>
    /// Collaborators set once by the constructor: the schedule builder feeds the Schedule row, and
    /// the other two only affect which cube options Options yields.
    /// </summary>
    private IProcessScheduleSummaryBuilder _processScheduleSummaryBuilder;
    private IWarehouseOnlyModelResourceJudge _warehouseOnlyModelJudge;
    private IIsInCloudSetting _isInCloud;

    public ProcessConfigurationSummaryBuilder(
        IProcessScheduleSummaryBuilder processScheduleSummaryBuilder, 
        IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge, 
        IIsInCloudSetting isInCloud
    )
    {
        _processScheduleSummaryBuilder = processScheduleSummaryBuilder;
        _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        _isInCloud = isInCloud;
    }

    /// <summary>
    /// The table's rows come from Properties, which is an iterator, so they are computed only when
    /// the sequence is enumerated.
    /// </summary>
    public ISummaryNode Build(
        ProcessConfiguration item, 
        IModelResourceBase model, 
        IEnumerable<JsonResource<IPipelineState>> pipelineResources, 
        IEnumerable<JsonResource<IMutableProcessScriptState>> scripts, 
        IEnumerable<JsonResource<IDataSourceState>> dataSources, 
        ISummaryResourceProvider resourceProvider
    )
    {
        return new ProcessConfigurationNode(
        item.Id, 
        item.Name, 
        new ISummaryNode[1]
        {
            new TableNode(
            Properties(item, model, pipelineResources, scripts, dataSources, resourceProvider)
            )
        }
        );
    }

    private IEnumerable<PropertyRowNode> Properties(
        ProcessConfiguration item, 
        IModelResourceBase model, 
        IEnumerable<JsonResource<IPipelineState>> pipelineResources, 
        IEnumerable<JsonResource<IMutableProcessScriptState>> scripts, 
        IEnumerable<JsonResource<IDataSourceState>> dataSources, 
        ISummaryResourceProvider resourceProvider
    )
    {
        // Materialising the options once lets the emptiness check and the InlineListNode share one
        // evaluation instead of running the Options iterator twice.
        List<ISummaryNode> optionNodes = Options(item.Options, model).ToList();
        // The Options row is skipped when nothing is yielded. That happens, for example, with a
        // warehouse run whose flags are all off and a model the judge reports as warehouse-only.
        if (optionNodes.Any())
        {
            yield return new PropertyRowNode(ModelText.Options, new ISummaryNode[1]
            {
                new InlineListNode(true, optionNodes)
            });
        }
        yield return new PropertyRowNode(ModelText.DataSources, new ISummaryNode[1]
        {
            SelectedDataSourcesSummary(item, dataSources)
        });
        yield return new PropertyRowNode(ModelText.Pipelines, new ISummaryNode[1]
        {
            SelectedPipelinesSummary(item, pipelineResources, resourceProvider)
        });
        yield return new PropertyRowNode(ModelText.DatabaseScripts, new ISummaryNode[1]
        {
            SelectedDataScriptsSummary(item, scripts)
        });
        // Numeric limits are formatted with the current formatting culture, so separators follow
        // the user's settings.
        yield return new PropertyRowNode(ModelText.MaxParallelMaterializeSource, new ISummaryNode[1]
        {
            new StringNode(item.Options.MaxParallelMaterializeSource.ToString(CurrentCultures.Formatting))
        });
        yield return new PropertyRowNode(ModelText.MaxParallelMaterializeResult, new ISummaryNode[1]
        {
            new StringNode(item.Options.MaxParallelMaterializeResult.ToString(CurrentCultures.Formatting))
        });
        yield return new PropertyRowNode(ModelText.Schedule, new ISummaryNode[1]
        {
            Schedule(item)
        });
        // The email row appears only for a non-zero SendEmail value and shows that value's
        // localized text.
        if (item.SendEmail != 0)
        {
            yield return new PropertyRowNode(ModelText.Schedule_EmailOn, new ISummaryNode[1]
            {
                new StringNode(item.SendEmail.GetLocalized())
            });
        }
    }

    /// <summary>
    /// Gives one of three outcomes: "All" when the all-sources flag is set, a list of matching
    /// sources, or "None" when no supplied source matches the selected ids.
    /// </summary>
    private static ISummaryNode SelectedDataSourcesSummary(ProcessConfiguration item, IEnumerable<JsonResource<IDataSourceState>> dataSources)
    {
        if (item.Options.AllDataSourcesSelected)
        {
            return new ValueNode(ModellerText.All);
        }
        IReadOnlyList<ISummaryNode> readOnlyList = DataSources(item.Options.SelectedDataSourceIds, dataSources);
        if (readOnlyList != null)
        {
            return new ListNode(readOnlyList);
        }
        return new ValueNode(ModellerText.None);
    }

    private static IReadOnlyList<ISummaryNode>? DataSources(IReadOnlyList<DomainObjectId> selectedDataSourceId, IEnumerable<JsonResource<IDataSourceState>> dataSources)
    {
        // A linear Contains per source filters the list. Names come from the resource's
        // default-culture value, and NullIfEmpty turns an empty result into null, which the caller
        // renders as "None".
        return dataSources.Where((JsonResource<IDataSourceState> ds) => selectedDataSourceId.Contains<DomainObjectId>(((IHasDomainId)ds.Data).Id)).Select((JsonResource<IDataSourceState> s) => new DomainObjectNameNode(((IHasDomainId)s.Data).Id, ((Resource)s).Name.DefaultCultureValue)).OrderBy((DomainObjectNameNode s) => s.Name)
            .NullIfEmpty()?.ToList();
    }

    private static ISummaryNode SelectedDataScriptsSummary(ProcessConfiguration item, IEnumerable<JsonResource<IMutableProcessScriptState>> scripts)
    {
        // Same three-way rule as for data sources, applied to database scripts.
        if (item.Options.AllDataScriptsSelected)
        {
            return new ValueNode(ModellerText.All);
        }
        IReadOnlyList<ISummaryNode> readOnlyList = DataScripts(item.Options.SelectedDataScriptIds, scripts);
        if (readOnlyList != null)
        {
            return new ListNode(readOnlyList);
        }
        return new ValueNode(ModellerText.None);
    }

    private static IReadOnlyList<ISummaryNode>? DataScripts(IReadOnlyList<ProcessScriptId> selectedDataScriptIds, IEnumerable<JsonResource<IMutableProcessScriptState>> processScripts)
    {
        // Scripts are matched on ProcessScriptId, but each node carries the domain Id and the
        // script's own Name. A matching script supplied twice is listed twice.
        return processScripts.Where((JsonResource<IMutableProcessScriptState> s) => selectedDataScriptIds.Contains(s.Data.ProcessScriptId)).Select((JsonResource<IMutableProcessScriptState> s) => new DomainObjectNameNode(((IHasDomainId)s.Data).Id, s.Data.Name)).OrderBy((DomainObjectNameNode n) => n.Name)
            .NullIfEmpty()?.ToList();
    }

    private static ISummaryNode SelectedPipelinesSummary(
        ProcessConfiguration item,
        IEnumerable<JsonResource<IPipelineState>> pipelineResources,
        ISummaryResourceProvider resourceProvider)
    {
        // Same three-way rule again, but pipeline names may be replaced by the name of a
        // referenced common pipeline definition.
        if (item.Options.AllPipelinesSelected)
        {
            return new ValueNode(ModellerText.All);
        }
        IReadOnlyList<ISummaryNode> readOnlyList = Pipelines(item.Options.SelectedPipelineIds, pipelineResources, resourceProvider);
        if (readOnlyList != null)
        {
            return new ListNode(readOnlyList);
        }
        return new ValueNode(ModellerText.None);
    }

    private static IReadOnlyList<ISummaryNode>? Pipelines(IReadOnlyList<DomainObjectId> pipelineIds, IEnumerable<JsonResource<IPipelineState>> pipelines, ISummaryResourceProvider summaryResourceProvider)
    {
        // A hash set makes each membership test constant-time instead of scanning the selected-id
        // list for every pipeline.
        HashSet<DomainObjectId> pipelineIdSet = pipelineIds.ToHashSet();
        // Each node keeps the resource's own default-culture name as its display name and sorts on
        // it. Only the Database part of the derived name becomes the third argument.
        return pipelines.Where((JsonResource<IPipelineState> p) => pipelineIdSet.Contains(((IHasDomainId)p.Data).Id)).Select((JsonResource<IPipelineState> p) => new PipelineNameNode(((Resource)p).Id, ((Resource)p).Name.DefaultCultureValue, (string)(TypedString)GetDerivedPipelineName(p, summaryResourceProvider).Database)).OrderBy((PipelineNameNode p) => p.DisplayName)
            .NullIfEmpty()?.ToList();
    }

    private static IPipelineName GetDerivedPipelineName(JsonResource<IPipelineState> pipeline, ISummaryResourceProvider summaryResourceProvider)
    {
        // MatchSpecific gets a handler only for CommonOutputStepState, so only common-output steps
        // contribute their optional template reference, and SelectMany flattens those options.
        // Each reference is resolved through the provider, and only resources that are
        // ICommonPipelineDefinitionResource are kept. For example, if a pipeline's first template
        // resolves to some other resource type and its second to a definition, the second one is
        // used.
        Maybe<ICommonPipelineDefinitionResource> maybe = pipeline.Data.Steps.SelectMany((IStepState step) => step.MatchSpecific<Maybe<ICommonOutputStepTemplateReferenceState>>(null, null, null, null, null, null, null, null, (CommonOutputStepState co) => co.CommonOutputTransformSettings.Template, null, null, null, null)).Select((ICommonOutputStepTemplateReferenceState t) => summaryResourceProvider.GetResource(t.ResourceId)).OfType<ICommonPipelineDefinitionResource>().FirstOrNone();
        // If a definition is found, its name wraps into a PipelineName. Otherwise the pipeline's
        // own name is used.
        return maybe.Match((ICommonPipelineDefinitionResource t) => (IPipelineName)new PipelineName(t.Name), () => pipeline.Data.Name);
    }

    private IEnumerable<ISummaryNode> Options(ScheduledProcessOptions options, IModelResourceBase model)
    {
        // Without warehouse processing, only the NoWarehouse marker is emitted, and the migrate,
        // materialize, exclude and load-type flags are ignored.
        if (options.ProcessWarehouse)
        {
            if (options.MigrateSourceData)
            {
                yield return Option(ProcessConfigurationSummaryOptions.MigrateSourceData, ProcessText.MigrateSourceData);
            }
            if (options.MaterializeResult)
            {
                yield return Option(ProcessConfigurationSummaryOptions.MaterializeResult, ProcessText.MaterializePipelines);
            }
            if (options.ExcludeDependencies)
            {
                yield return Option(ProcessConfigurationSummaryOptions.ExcludeDependencies, ProcessText.ExcludeDependencies);
            }
            // Only FullRefresh and Quick produce a load-type entry, so any other
            // ProcessDataLoadType adds nothing.
            if (options.ProcessDataLoadType == ProcessDataLoadType.FullRefresh)
            {
                yield return Option(ProcessConfigurationSummaryOptions.ProcessDataLoadType, ProcessText.FullRefresh);
            }
            else if (options.ProcessDataLoadType == ProcessDataLoadType.Quick)
            {
                yield return Option(ProcessConfigurationSummaryOptions.ProcessDataLoadType, ProcessText.QuickIncremental);
            }
        }
        else
        {
            yield return Option(ProcessConfigurationSummaryOptions.NoWarehouse, ProcessText.NoWarehouse);
        }
        if (options.ProcessCube)
        {
            if (options.ProcessCubeOffline)
            {
                yield return Option(ProcessConfigurationSummaryOptions.ProcessCubeOffline, ProcessText.ProcessCubeOffline);
            }
            // The backup option is suppressed whenever the cloud setting is true, even if
            // BackupCube is set.
            if (options.BackupCube && !_isInCloud.Value)
            {
                yield return Option(ProcessConfigurationSummaryOptions.BackupCube, ProcessText.BackupCube);
            }
        }
        else if (!_warehouseOnlyModelJudge.IsWarehouseOnly(model))
        {
            yield return Option(ProcessConfigurationSummaryOptions.NoCube, ProcessText.NoCube);
        }
    }

    private static IdentifiedNode Option(ProcessConfigurationSummaryOptions optionEnum, string optionText)
    {
        // The enum member's name becomes the node identifier, and the localized text is the
        // displayed value.
        return new IdentifiedNode(optionEnum.ToString(), new ValueNode(optionText));
    }

    private ISummaryNode Schedule(ProcessConfiguration configuration)
    {
        // The schedule builder produces the entries, and this method only wraps them in a list
        // node.
        return new ListNode(_processScheduleSummaryBuilder.Build(configuration), true);
    }
}
