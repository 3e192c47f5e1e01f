using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Attributes;
using ObmeDor.UI.ModelServers;
using System;

namespace ObmeDor.UI.Commands
{
    /// <summary>
    /// Command for clearing the OAuth state (i.e., the OAuth token reference) for the model server.
    /// </summary>
    [UsedInTypeScript]
    public class ClearModelServerOAuthStateCommand : ICommand
    {
        /// <summary>
        /// Only the cube part of this resource's data is touched.
        /// </summary>
        private readonly MicrosoftModelServerResource mef;

        public ClearModelServerOAuthStateCommand(MicrosoftModelServerResource modelServerResource) => mef = modelServerResource;

        public void Execute() =>
            mef.Data.Cube.Switch(
                analysisServices =>
                {
                    // Nothing to do
                },
                provisionedAnalysisServices =>
                {
                    // Handled by command for other provisioned server
                },
                azureAnalysisServices =>
                {
                    // Set directly on the existing connection info, unlike the warehouse variant,
                    // which replaces a record.
                    azureAnalysisServices.ConnectionInfo.AccessTokenReference = null;
                },
                noCubeServer =>
                {
                    //Nothing to do;
                });

        /// <summary>
        /// No previous token reference is stored, so there is nothing to restore.
        /// </summary>
        public void Revert() => throw new NotSupportedException();
    }
}
