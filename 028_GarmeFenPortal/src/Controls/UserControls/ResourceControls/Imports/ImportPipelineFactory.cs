using System;
using System.Linq;
using GarmeFen.Resources.ImportExport;
using Pelvazo.DependencyInjection;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    /// <summary>
    /// An import's pipeline runs every stage in the order ImportStage declares them; each stage is the class of the
    /// same name, built by the scope the factory was resolved in.
    /// </summary>
    public class ImportPipelineFactory : IImportPipelineFactory
    {
        private readonly ILifetimeScope _scope;

        public ImportPipelineFactory(ILifetimeScope scope)
        {
            _scope = scope;
        }

        public IImportPipeline Create(Import import) =>
            new ImportPipeline(import, Enum.GetValues(typeof(ImportStage)).Cast<ImportStage>());

        public IImportPipelineStage CreateStage(ImportStage stage) => stage switch
        {
            ImportStage.PopulateImportSet => _scope.Resolve<PopulateImportSet>(),
            ImportStage.EnsureNotEmptyAndValid => _scope.Resolve<EnsureNotEmptyAndValid>(),
            ImportStage.RemoveUnlicensed => _scope.Resolve<RemoveUnlicensed>(),
            ImportStage.RemoveInvalidResourcesForDestination => _scope.Resolve<RemoveInvalidResourcesForDestination>(),
            ImportStage.TryImport => _scope.Resolve<TryImport>(),
            ImportStage.ResolveConflictsIfNecessary => _scope.Resolve<ResolveConflictsIfNecessary>(),
            ImportStage.BuildImportUpgradeReport => _scope.Resolve<BuildImportUpgradeReport>(),
            ImportStage.CompleteImport => _scope.Resolve<CompleteImport>(),
            _ => throw new ArgumentOutOfRangeException(nameof(stage), stage, null)
        };
    }
}
