/*
 * Inserts a new step after a given step and makes the rest of the pipeline aware of its columns.
 * The factory builds the step from the previous step and the steps changer places it. Every column
 * of its schema is then cascaded as added or updated, and the step is configured last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.StepCascaders;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [InstancePerLifetimeScope]
    public class StepAdder : IStepAdder
    {
        private readonly IAddAndUpdateColumnsStepCascader addAndUpdateColumnCascader;
        private readonly IStepConfigurator stepConfigurator;
        private readonly IStepsChanger stepsChanger;

        public StepAdder(IAddAndUpdateColumnsStepCascader addAndUpdateColumnCascader,
                         IStepConfigurator stepConfigurator,
                         IStepsChanger stepsChanger)
        {
            this.addAndUpdateColumnCascader = addAndUpdateColumnCascader;
            this.stepConfigurator = stepConfigurator;
            this.stepsChanger = stepsChanger;
        }

        public void AddStep(IPipeline pipeline,
                                   Guid previousStepId,
                                   IStepFactory stepFactory,
                                   Guid newStepId,
                                   string name)
        {
            var newStep = stepFactory.CreateStep(newStepId, name, pipeline[previousStepId]);
            stepsChanger.InsertStep(pipeline, previousStepId, newStep);
            // The step is read back by id from the pipeline after insertion, and its schema's
            // column ids are cascaded. For example, a schema with columns [A, B, C] passes three
            // ids.
            var step = pipeline[newStep.Id];
            IReadOnlyList<IColumn> inputColumns = step.GetSchema().Columns;
            addAndUpdateColumnCascader.CascadeAddAndUpdateColumns(inputColumns.Select(c => c.Id).ToArray(), step, pipeline);
            stepConfigurator.ConfigureStep(pipeline, newStep);
        }
    }
}
