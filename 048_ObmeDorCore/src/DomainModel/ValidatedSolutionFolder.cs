/*
 * Pairs a solution folder's target model with the merges that validated for it, exposing both
 * read-only exactly as passed in.
 */
namespace ObmeDor.Core.DomainModel
{
    using System.Collections.Generic;

    public class ValidatedSolutionFolder
    {
        public ValidatedSolutionFolder(IReadOnlyModel targetModel, IReadOnlyCollection<ValidatedMerge> merges)
        {
            TargetModel = targetModel;
            Merges = merges;
        }

        public IReadOnlyModel TargetModel { get; }
        public IReadOnlyCollection<ValidatedMerge> Merges { get; }
    }
}
