/*
 * Converts a step-level dependency into the matching pipeline-level dependency, keeping the
 * referenced pipeline and translating only its category.
 */
using System;
using ObmeDor.Core.DomainModel.Dependencies;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// Pairs a referenced pipeline with the kind of link that makes it a dependency.
    /// </summary>
    public record CategorizedPipelineDependency(PipelineDependencyType DependencyType, IPipelineReferenceState Pipeline)
    {
        public static CategorizedPipelineDependency FromStepDependency(CategorizedStepDependency stepDependency)
        {
            PipelineDependencyType dependencyType;
            // Each of the four step categories maps to the pipeline category of the same name.
            switch (stepDependency.DependencyType)
            {
                case StepDependencyType.DataType:
                    dependencyType = PipelineDependencyType.DataType;
                    break;
                case StepDependencyType.Step:
                    dependencyType = PipelineDependencyType.Step;
                    break;
                case StepDependencyType.Calculation:
                    dependencyType = PipelineDependencyType.Calculation;
                    break;
                case StepDependencyType.Lookup:
                    dependencyType = PipelineDependencyType.Lookup;
                    break;
                // Any step category outside these four throws instead of being given a wrong
                // pipeline category.
                default:
                    throw new ArgumentOutOfRangeException(nameof(stepDependency), stepDependency, null);
            }

            return new CategorizedPipelineDependency(dependencyType, stepDependency.Pipeline);
        }
    }
}
