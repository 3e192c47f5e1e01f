using ObmeDor.UI.Resources;
using Pelvazo.Web.Core.Commands;
using Pelvazo.Attributes;
using ObmeDor.UI.ModelServers;
using GarmeFen.Core.OAuthTokens;
using System;

namespace ObmeDor.UI.Commands
{
    /// <summary>
    /// Command for clearing the OAuth state (i.e., the OAuth token reference) for the model server.
    /// </summary>
    [UsedInTypeScript]
    public class ClearByoAzureSqlEntraOAuthStateCommand : ICommand
    {
        /// <summary>
        /// Only the warehouse part of this resource's data is read or changed.
        /// </summary>
        private readonly MicrosoftModelServerResource mee;

        /// <summary>
        /// The resource is held so Execute changes it in place.
        /// </summary>
        public ClearByoAzureSqlEntraOAuthStateCommand(MicrosoftModelServerResource modelServerResource) => mee = modelServerResource;

        public void Execute() =>
            mee.Data.Warehouse.Switch(
                sqlServer =>
                {
                    // Nothing to do
                },
                provisionedAzureSql =>
                {
                    // Handled by command for other provisioned server
                },
                pmss =>
                {
                    // Nothing to do
                },
                azureSql =>
                {
                    // Records are immutable, so a copy with the token id cleared replaces the
                    // whole connection info.
                    azureSql.ConnectionInfo = azureSql.ConnectionInfo with { AccessTokenId = null };
                }
                );

        /// <summary>
        /// Clearing a token cannot be undone, since the old id is not kept.
        /// </summary>
        public void Revert() => throw new NotSupportedException();
    }
}
