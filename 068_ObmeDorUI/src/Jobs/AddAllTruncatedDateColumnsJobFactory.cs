/*
 * Builds AddAllTruncatedDateColumnsJob instances that all share one updater supplied at
 * construction.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;

namespace ObmeDor.UI.Jobs
{
    internal class AddAllTruncatedDateColumnsJobFactory : IAddAllTruncatedDateColumnsJobFactory
    {
        private readonly IAddAllTruncatedDateColumnsUpdater addAllTruncatedDateColumnsUpdater;
        
        public AddAllTruncatedDateColumnsJobFactory(IAddAllTruncatedDateColumnsUpdater addAllTruncatedDateColumnsUpdater)
        {
            this.addAllTruncatedDateColumnsUpdater = addAllTruncatedDateColumnsUpdater;
        }

        /// <summary>
        /// Each call makes a new job over the given list; the list is passed on as is, so the job
        /// sees whatever it holds when it runs.
        /// </summary>
        public IAddAllTruncatedDateColumnsJob CreateJob(IReadOnlyList<IPipeline<IFromDataSourceTableLoader>> pipelines)
        {
            return new AddAllTruncatedDateColumnsJob(pipelines, addAllTruncatedDateColumnsUpdater);
        }
    }
}
