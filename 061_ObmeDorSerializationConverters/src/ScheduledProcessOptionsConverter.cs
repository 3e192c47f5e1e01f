/*
 * Copies scheduled processing options between the domain ScheduledProcessOptions and the
 * serialization SProcessOptions. Plain flags and parallelism settings are assigned directly, and
 * the load type enum goes through ConvertByName. Each selection list is converted element by
 * element: typed ids are unwrapped to their Value when serializing and rewrapped in their id or
 * value type when deserializing. Both methods must list the same members, because a member left
 * out of one object initializer stays at its default after a round trip.
 */
using Autofac;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Text;
using ObmeDor.Core.DomainModel;
using ObmeDor.SerializationModel;
using ObmeDor.DataSource.Schema;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.Serialization.Converters
{
    /// <summary>
    /// Registered with Autofac as a single shared instance under IScheduledProcessOptionsConverter,
    /// and it has no fields of its own.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IScheduledProcessOptionsConverter) })]
    public class ScheduledProcessOptionsConverter : ReferenceTypeConverter<ScheduledProcessOptions, SProcessOptions>, IScheduledProcessOptionsConverter
    {
        // Every selection list is rebuilt with Select and ToList, which gives a new list in the
        // original order; a null source list makes Select throw ArgumentNullException. The domain
        // SelectedPipelineIds are written under the serialization name Pipelines. Tags have no
        // all-selected flag, so only the tag list travels. Example: selected pipeline ids a and b
        // serialize as the list [a.Value, b.Value].
        protected override SProcessOptions ToSerializationModelWhenNotNull(ScheduledProcessOptions domainModel)
            => new SProcessOptions
            {
                ProcessWarehouse = domainModel.ProcessWarehouse,
                MigrateSourceData = domainModel.MigrateSourceData,
                ProcessDataLoadType = domainModel.ProcessDataLoadType.ConvertByName<SProcessDataLoadType>(),
                ProcessCube = domainModel.ProcessCube,
                BackupCube = domainModel.BackupCube,
                ExcludeDependencies = domainModel.ExcludeDependencies,
                MaterializeResult = domainModel.MaterializeResult,
                ProcessCubeOffline = domainModel.ProcessCubeOffline,

                Pipelines = domainModel.SelectedPipelineIds.Select(id => id.Value).ToList(),
                AllPipelinesSelected = domainModel.AllPipelinesSelected,

                MaxParallelMaterializeSource = domainModel.MaxParallelMaterializeSource,
                MaxParallelMaterializeResult = domainModel.MaxParallelMaterializeResult,
                InheritParallelSettingsFromModel = domainModel.InheritParallelSettingsFromModel,

                SelectedDataScriptIds = domainModel.SelectedDataScriptIds.Select(id => id.Value).ToList(),
                AllDataScriptsSelected = domainModel.AllDataScriptsSelected,

                SelectedDataSourceIds = domainModel.SelectedDataSourceIds.Select(id => id.Value).ToList(),
                AllDataSourcesSelected = domainModel.AllDataSourcesSelected,

                SelectedCompanies = domainModel.SelectedCompanies.Select(c => c.Value).ToList(),
                AllCompaniesSelected = domainModel.AllCompaniesSelected,

                SelectedTags = domainModel.SelectedTags.Select(tag => tag.Value).ToList(),
            };

        // Pipelines and data sources both come back as DomainObjectId, scripts as ProcessScriptId,
        // companies as CompanyValue and tags as PipelineTag. The raw values must therefore fit the
        // wrapper each list is given here. The load type is converted by name to the
        // IncrementalLoad ProcessDataLoadType enum.
        protected override ScheduledProcessOptions ToDomainModelWhenNotNull(SProcessOptions serializationModel)
            => new ScheduledProcessOptions
            {
                ProcessWarehouse = serializationModel.ProcessWarehouse,
                MigrateSourceData = serializationModel.MigrateSourceData,
                ProcessDataLoadType = serializationModel.ProcessDataLoadType.ConvertByName<ObmeDor.Core.IncrementalLoad.ProcessDataLoadType>(),
                ProcessCube = serializationModel.ProcessCube,
                BackupCube = serializationModel.BackupCube,
                ExcludeDependencies = serializationModel.ExcludeDependencies,
                MaterializeResult = serializationModel.MaterializeResult,
                ProcessCubeOffline = serializationModel.ProcessCubeOffline,

                SelectedPipelineIds = serializationModel.Pipelines.Select(id => new DomainObjectId(id)).ToList(),
                AllPipelinesSelected = serializationModel.AllPipelinesSelected,

                MaxParallelMaterializeSource = serializationModel.MaxParallelMaterializeSource,
                MaxParallelMaterializeResult = serializationModel.MaxParallelMaterializeResult,
                InheritParallelSettingsFromModel = serializationModel.InheritParallelSettingsFromModel,

                SelectedDataScriptIds = serializationModel.SelectedDataScriptIds.Select(id => new ProcessScriptId(id)).ToList(),
                AllDataScriptsSelected = serializationModel.AllDataScriptsSelected,

                SelectedDataSourceIds = serializationModel.SelectedDataSourceIds.Select(id => new DomainObjectId(id)).ToList(),
                AllDataSourcesSelected = serializationModel.AllDataSourcesSelected,

                AllCompaniesSelected = serializationModel.AllCompaniesSelected,
                SelectedCompanies = serializationModel.SelectedCompanies.Select(c => new CompanyValue(c)).ToList(),

                SelectedTags = serializationModel.SelectedTags.Select(tag => new PipelineTag(tag)).ToList(),
            };
    }
}
