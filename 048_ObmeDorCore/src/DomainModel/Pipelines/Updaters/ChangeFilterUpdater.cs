/*
 * After a step's filter changes, clears the stored data info of the steps that the step iterator
 * yields, starting from the step before the changed one.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Workers;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters {
    internal class ChangeFilterUpdater : IChangeFilterUpdater {
        private IClearStepDataInfoUpdater _clearStepDataInfo;
        private StepCommandWorker _stepCommandWorker;
        private IStepIteratorFactory _stepIteratorFactory;

        public ChangeFilterUpdater(
            IClearStepDataInfoUpdater clearStepDataInfo,
            StepCommandWorker stepCommandWorker,
            IStepIteratorFactory stepIteratorFactory
        ) {
            _clearStepDataInfo = clearStepDataInfo;
            _stepCommandWorker = stepCommandWorker;
            _stepIteratorFactory = stepIteratorFactory;
        }

        public void Update(Guid stepId) {
            // The iterator is built from the preceding step's id, not the changed step's id. Which
            // steps its Steps sequence then covers is decided by the iterator factory.
            var precedingStepId = _stepCommandWorker.GetIdOfPrecedingStep(stepId);
            _clearStepDataInfo.ClearStepDataInfo(_stepIteratorFactory.CreateStepIterator(precedingStepId).Steps);
        }
    }
}
