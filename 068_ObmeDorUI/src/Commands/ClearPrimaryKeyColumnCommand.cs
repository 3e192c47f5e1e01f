/*
 * Clears a pipeline's primary key inside a validation run. When the command targets the pipeline's
 * first step, it clears the loader's keys and also clears the pipeline key, but only if the loader
 * and pipeline keys were judged equivalent beforehand. For any other step, it clears only the
 * pipeline key. Clearing the pipeline key also clears the analytics keys when the model is
 * warehouse-only.
 */
using System;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands
{
    [UsedInTypeScriptAttribute]
    public class ClearPrimaryKeyColumnCommand : ICommand
    {
        private readonly IPipeline _pipeline;
        private readonly IValidationRunner _validationRunner;
        private readonly ILoaderAndPipelineKeysAreEquivalentJudge _keysAreEquivalentJudge;
        private readonly IWarehouseOnlyModelJudge _warehouseOnlyModelJudge;

        public ClearPrimaryKeyColumnCommand(IPipeline pipeline, IValidationRunner validationRunner,
            ILoaderAndPipelineKeysAreEquivalentJudge keysAreEquivalentJudge,
            IWarehouseOnlyModelJudge warehouseOnlyModelJudge
        )
        {
            _pipeline = pipeline;
            _validationRunner = validationRunner;
            _keysAreEquivalentJudge = keysAreEquivalentJudge;
            _warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        }

        public Guid StepId { get; set; }

        public void Execute()
        {
            _validationRunner.RunAndValidate(() =>
            {
                if (IsInitialStep)
                {
                    // Equivalence is judged before ClearKeys runs, because clearing the loader
                    // keys changes one side of the comparison.
                    bool keysAreEquivalent = _keysAreEquivalentJudge.AreKeysEquivalent(_pipeline);
                    _pipeline.Loader.ClearKeys();
                    if (keysAreEquivalent)
                    {
                        ClearPipelinePrimaryKey();
                    }
                }
                else
                {
                    ClearPipelinePrimaryKey();
                }
            });
        }

        private void ClearPipelinePrimaryKey()
        {
            if (_warehouseOnlyModelJudge.IsWarehouseOnly())
            {
                _pipeline.Analytics.ClearKeys();
            }

            _pipeline.ClearPrimaryKey();
        }

        /// <summary>
        /// The command's step is compared with the first entry of the pipeline's steps; First
        /// throws if the pipeline has no steps.
        /// </summary>
        private bool IsInitialStep => StepId == _pipeline.Steps.First().Id;

        public void Revert()
        {
            // An empty action goes through the validation runner; no keys are put back here.
            _validationRunner.RunAndValidate(() => { });
        }
    }
}
