/*
 * Runs picklist member refreshes in the background. QueueRefresh packs the model resource id,
 * pipeline and timeout into a config. It then passes that config to the scoped background runner,
 * typed by this class as the action. The runner can then call Run with the config, and Run
 * delegates to the injected picklist member refresher.
 */
using System;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.UICore;
using Pelvazo.Threading;

namespace ObmeDor.UI.Controllers.Helper
{
    public class BackgroundPicklistMemberRefresher : IBackgroundPicklistMemberRefresher,
        IBackgroundAction<RefreshPicklistMembersConfig>
    {
        private readonly IModellerViewScopedBackgroundRunner backgroundRunner;
        private readonly IPicklistMemberRefresher           picklistMemberRefresher;

        public BackgroundPicklistMemberRefresher(IModellerViewScopedBackgroundRunner backgroundRunner,
            IPicklistMemberRefresher picklistMemberRefresher)
        {
            this.backgroundRunner        = backgroundRunner;
            this.picklistMemberRefresher = picklistMemberRefresher;
        }


        public void QueueRefresh(Guid modelResourceId, IPipeline pipeline, TimeSpan timeout)
        {
            var config = new RefreshPicklistMembersConfig(modelResourceId, pipeline, timeout);            
            backgroundRunner.Run<BackgroundPicklistMemberRefresher, RefreshPicklistMembersConfig>(config, true);
        }

        /// <summary>
        /// Returns the refresher's task without awaiting it, so completion and any exception reach
        /// whoever awaits the result.
        /// </summary>
        public Task Run(RefreshPicklistMembersConfig config)
        {
            return picklistMemberRefresher.RefreshPicklistMembers(config.ModelResourceId, config.Pipeline, config.Timeout);
        }

    }
}
