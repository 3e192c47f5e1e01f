using System.Collections.Generic;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models.OutColumn;

namespace ObmeDor.UI.Commands.Pipeline.Experimental
{
    /// <summary>
    /// Renames the columns deep down: a column whose database (warehouse) name was overridden at a step is renamed
    /// there to its display name. Each change goes through the step's own out-column model, as the column editor's
    /// "override database name" switch does, so the new name is cascaded through the later steps, their SQL statements
    /// and calculations and the pipeline's column references. Steps are taken in pipeline order, so an override made
    /// downstream of another is cleared after the upstream one.
    /// </summary>
    public class DeepRenameColumns : IDeepRenameColumns
    {
        private readonly IOutColumnViewModelFactory _outColumnViewModelFactory;

        public DeepRenameColumns(IOutColumnViewModelFactory outColumnViewModelFactory)
        {
            _outColumnViewModelFactory = outColumnViewModelFactory;
        }

        public Task DeepRename(IPipeline pipeline, IReadOnlyList<ColumnId> columnId)
        {
            foreach (var step in pipeline.Steps)
            {
                foreach (var id in columnId)
                {
                    var column = step.GetSchema()[id];
                    if (column == null || column.Name.ShouldUseDisplayForDatabase)
                    {
                        continue;
                    }

                    var model = _outColumnViewModelFactory.CreateOutColumnModel(step, column);
                    // A column passed through a step keeps the name its source step gives it.
                    if (model.Kind != ColumnSettingsType.Passthrough && model.OverrideDatabaseName)
                    {
                        model.OverrideDatabaseName = false;
                    }
                }
            }

            return Task.CompletedTask;
        }
    }
}
