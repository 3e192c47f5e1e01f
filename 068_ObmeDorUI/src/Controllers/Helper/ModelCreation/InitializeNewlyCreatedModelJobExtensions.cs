/*
 * Adds a Match over the two known IInitializeNewlyCreatedModelJob kinds: the job's runtime type
 * picks which callback runs, and that callback's result is returned. Any other implementation, and
 * also null because type patterns never match null, reaches the default branch and throws
 * ArgumentOutOfRangeException.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.UI.Controllers.Helper.Solution;

namespace ObmeDor.UI.Controllers.Helper.ModelCreation
{
    public static class InitializeNewlyCreatedModelJobExtensions
    {
        [Pure]
        public static T Match<T>(this IInitializeNewlyCreatedModelJob job,
                                 [InstantHandle] Func<DeploySolutionJob, T> deploySolution,
                                 [InstantHandle] Func<SaveDataSourceJob, T> saveDataSource)
        {
            switch (job)
            {
                case DeploySolutionJob deploySolutionJob:
                    return deploySolution(deploySolutionJob);

                case SaveDataSourceJob saveDataSourceJob:
                    return saveDataSource(saveDataSourceJob);

                default:
                    throw new ArgumentOutOfRangeException(nameof(job), job, null);
            }
        }
    }
}
