/*
 * Removes one union mapping from a union step. The mapping's kind is chosen through Switch. Every
 * kind removes its entry from the step's union settings. Only a union-side-only mapping also
 * clears the pipeline analytics stored for its output column.
 */
using System;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    /// <summary>
    /// Registered as one shared instance. The class keeps no state, and all data comes in through
    /// the arguments.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRemoveUnionMappingUpdater) })]
    public class RemoveUnionMappingUpdater : IRemoveUnionMappingUpdater
    {
        public void RemoveUnionMapping(IPipeline pipeline, Guid unionStepId, IUnionMapping unionMapping)
        {
            // The step with unionStepId must be an IUnionStep, or this cast throws
            // InvalidCastException.
            var step = (IUnionStep)pipeline[unionStepId];

            unionMapping.Switch(bothSideUnionMapping =>
                                {
                                    RemoveBothSideUnionMapping(step, bothSideUnionMapping);
                                },
                                hostSideOnlyUnionMapping =>
                                {
                                    RemoveHostSideOnlyUnionMapping(step, hostSideOnlyUnionMapping);
                                },
                                unionSideOnlyUnionMapping =>
                                {
                                    // This is the only branch that needs pipeline.Analytics, so it
                                    // is passed only here.
                                    RemoveUnionSideOnlyUnionMapping(step, pipeline.Analytics, unionSideOnlyUnionMapping);
                                });
        }

        private static void RemoveBothSideUnionMapping(IUnionStep step, IBothSideUnionMapping mapping)
        {
            step.UnionSettings.RemoveSettings(mapping);
        }

        private static void RemoveHostSideOnlyUnionMapping(IUnionStep step, IHostSideOnlyUnionMapping mapping)
        {
            step.UnionSettings.RemoveSettings(mapping);
        }

        private static void RemoveUnionSideOnlyUnionMapping(IUnionStep step, IPipelineAnalytics pipelineAnalytics, IUnionSideOnlyUnionMapping mapping)
        {
            step.UnionSettings.RemoveSettings(mapping);
            // Clears the analytics entry keyed by the mapping's output column. The other two
            // mapping kinds leave analytics untouched.
            pipelineAnalytics[mapping.OutputColumnId] = null;
        }
    }
}
