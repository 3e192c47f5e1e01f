/*
 * Removes columns from one pipeline step through the cascader, inside the validation runner.
 * Execute turns the string ids into ColumnId values and passes them along with the step id. Revert
 * is empty, so this command does not undo the removal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using ObmeDor.UI.Models.Step;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands 
{
    [UsedInTypeScript]
    public class RemoveColumnsCommand : ICommand
    {
        private readonly IPipeline pipeline;
        private readonly IValidationRunner validationRunner;
        private readonly IRemoveColumnsCascader removeColumnsCascader;

        public RemoveColumnsCommand(IPipeline pipeline, IValidationRunner validationRunner, IRemoveColumnsCascader removeColumnsCascader)
        {
            this.pipeline = pipeline;
            this.validationRunner = validationRunner;
            this.removeColumnsCascader = removeColumnsCascader;
        }

        public Guid StepId { get; set; }
        public IEnumerable<string> ColumnIds { get; set; }

        public void Execute() 
        {
            validationRunner.RunAndValidate(() => {
                // ToArray materializes the ids before the cascader runs. A null ColumnIds throws
                // from Select inside the validation delegate.
                removeColumnsCascader.RemoveFromStep(pipeline, StepId, ColumnIds.Select(c => new ColumnId(c)).ToArray());
            });
            
        }

        public void Revert()
        {
        }
    }
}
