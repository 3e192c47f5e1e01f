using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Controllers.SolutionUpgrade;
using ObmeDor.UI.Solution;
using Pelvazo.Web.Core.OnlineContent;
using ILogger = Serilog.ILogger;

namespace ObmeDor.UI.ModelUpdate
{
    /// <summary>
    /// Updates a provisioned or installed (1st party solution based) model whenever there
    /// is an updated solution available based on the solution the model was created from.
    /// </summary>
    public interface IModelUpdater
    {
        /// <summary>
        /// Checking for updates for a model can be a lengthy operation. It may
        /// involve connecting to a web server to get an update manifest or
        /// loading an installed solution. This method allows a client to
        /// pre-check for updates to a model before calling UpdateModel. This
        /// way the client can defer proceeding with an upgrade until any lengthly
        /// check operation has completed
        /// </summary>
        /// <param name="modelProperties"></param>
        /// <param name="logger"></param>
        /// <returns>
        /// null if no update is available, otherwise the content version
        /// for the update</returns>
        Task<ContentVersionId> CheckForUpdates(ReadOnlySolutionModelProperties modelProperties, ILogger logger);

        /// <summary>
        /// Updates the specified model.
        /// </summary>
        /// <param name="modelProperties">The properties of the model to be updated</param>
        /// <param name="latestContent">The latest content version for the model</param>
        /// <param name="postUpgradeProcedure">How to handle any required post-upgrade activities</param>
        /// <param name="logger">The logger to use</param>
        /// <returns>The result of the model update attempt</returns>
        Task<ISolutionUpgradeResponse> UpdateModel(ResourceProperties modelProperties, ContentVersionId latestContent, PostUpgradeProcedure postUpgradeProcedure, ILogger logger);
    }
}
