/*
 * Turns a cube server state into a summary of up to two categories: a connection table and a cube
 * options table. Build dispatches on the state's variant through Match. Each variant method yields
 * the connection category first and then the options category, except the null variant, which
 * yields only the connection category. Every connection table starts with a server type row, and
 * the remaining rows come from small static row factories. Password-like values are wrapped
 * through PasswordNode.Create with the injected key provider. Titles and server type labels depend
 * on the ShowTabularUISettings switch, which is read when the summary is built.
 */
using Autofac.AttributeExtensions;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Security;
using Pelvazo.Cryptography;
using ObmeDor.Ssas.Common;
using ObmeDor.UI.Localization;
using ObmeDor.UI.ModelServers;
using Pelvazo.Web.Core.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.ModelServer
{
    /// <summary>
    /// Registered through the Autofac attribute as one shared instance exposed as
    /// ICubeServerSummaryBuilder, so it keeps only its two injected dependencies and no per-call
    /// state.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ICubeServerSummaryBuilder) })]
    public class CubeServerSummaryBuilder : ICubeServerSummaryBuilder
    {
        private readonly IProvisionedAnalysisServicesConnectionInfoProvider connectionInfoProvider;
        private readonly IKeyProvider keyProvider;

        public CubeServerSummaryBuilder(IProvisionedAnalysisServicesConnectionInfoProvider connectionInfoProvider, IKeyProvider keyProvider)
        {
            this.connectionInfoProvider = connectionInfoProvider;
            this.keyProvider = keyProvider;
        }

        // Each handler takes a different state interface. Only the provisioned one needs
        // organizationId, so it is wrapped in a lambda while the others are passed as method
        // groups.
        public IEnumerable<ISummaryNode> Build(ICubeServerState item, OrganizationId organizationId)
        {
            return item.Match(
                AnalysisServerSummary,
                state => ProvisionedCubeSummary(state, organizationId),
                AzureCubeServerSummary,
                NullCubeServerSummary
            );
        }

        // As an iterator this runs lazily, so the state is read only when the caller enumerates
        // the result.
        private IEnumerable<ISummaryNode> AnalysisServerSummary(IAnalysisServicesCubeServerState state)
        {
            var connectionInfo = state.ConnectionInfo;

            // The connection rows are the server, then one or three authentication rows, then the
            // cube security flag.
            yield return ConnectionInfoSummary(
                CubeServerType.ByoMultiDimensional,
                new[] { Server(connectionInfo.Server) }
                        .Concat(AuthenticationSummary(connectionInfo))
                        .Concat(new[] { EnableCubeSecurity(connectionInfo.RunQueryAsCurrentUser) })
            );

            // Only this variant shows MaxParallel, formatted with the current formatting culture
            // in the same way as Timeout.
            yield return CubeOptionsSummary(
                new[]
                {
                    DefaultCatalog(connectionInfo.DefaultCatalog),
                    CacheQuery(connectionInfo.CacheQueryResults),
                    Timeout(connectionInfo.Timeout),
                    new PropertyRowNode(AnalysisServicesConnectionText.Label_MaxParallel, new ValueNode(connectionInfo.MaxParallel.ToString(CurrentCultures.Formatting))),
                    ShowHiddenObjects(connectionInfo.ShowHiddenObjects)
                }
            );
        }

        // Always yields the localized authentication mode. The user name and password rows follow
        // only for Credentials logins, so this yields three rows for Credentials and one row for
        // any other login type.
        private IEnumerable<PropertyRowNode> AuthenticationSummary(AnalysisServicesServerConnectionInfo connectionInfo)
        {
            yield return new PropertyRowNode(
                AnalysisServicesConnectionText.Label_Authentication,
                new ValueNode(connectionInfo.ConnectAsAccount.GetLocalized())
            );

            if (connectionInfo.ConnectAsAccount == AnalysisServicesLoginType.Credentials)
            {
                yield return UserName(connectionInfo.UserName);
                yield return Password(keyProvider, connectionInfo.Password);
            }
        }

        // The server name comes from connectionInfoProvider per organization rather than from the
        // state, which supplies only query options. Because this is an iterator, GetConnectionInfo
        // runs only when enumeration reaches the first category. This variant shows no
        // authentication, cache or MaxParallel rows.
        private IEnumerable<ISummaryNode> ProvisionedCubeSummary(IProvisionedAnalysisServicesCubeServerState state, OrganizationId organizationId)
        {
            var queryOptions = state.QueryOptions;
            var connectionInfo = connectionInfoProvider.GetConnectionInfo(organizationId);

            yield return ConnectionInfoSummary(
                CubeServerType.ProvisionedMultiDimensional,
                new[]
                {
                    Server(connectionInfo.Server),
                    EnableCubeSecurity(queryOptions.RunQueryAsCurrentUser)
                }
            );

            yield return CubeOptionsSummary(
                new[]
                {
                    DefaultCatalog(queryOptions.DefaultCatalog),
                    Timeout(queryOptions.Timeout),
                    ShowHiddenObjects(queryOptions.ShowHiddenObjects)
                }
            );
        }

        // Unlike the BYO variant, the user name and password rows are shown unconditionally, and
        // the app authentication rows are appended before the security flag.
        private IEnumerable<ISummaryNode> AzureCubeServerSummary(IAzureAnalysisServicesCubeServerState state)
        {
            var connectionInfo = state.ConnectionInfo;

            yield return ConnectionInfoSummary(
                CubeServerType.AzureAnalysisServices,
                new[]
                {
                    Server(connectionInfo.Server),
                    UserName(connectionInfo.UserName),
                    Password(keyProvider, connectionInfo.Password)
                }
                .Concat(AppAuthenticationSettings(connectionInfo))
                .Concat(new[] { EnableCubeSecurity(connectionInfo.RunQueryAsCurrentUser) })
            );

            yield return CubeOptionsSummary(
                new[] {
                    DefaultCatalog(connectionInfo.DefaultCatalog),
                    CacheQuery(connectionInfo.CacheQueryResults),
                    Timeout(connectionInfo.Timeout),
                    ShowHiddenObjects(connectionInfo.ShowHiddenObjects)
                }
            );
        }

        // Yields nothing when the override is off. Otherwise it yields four rows, and the override
        // row can only ever display true. The client secret goes through PasswordNode.Create like
        // the other passwords.
        private IEnumerable<PropertyRowNode> AppAuthenticationSettings(AzureAnalysisServicesServerConnectionInfo connectionInfo)
        {
            if (connectionInfo.OverrideAppAuthentication)
            {
                yield return new PropertyRowNode(ModelServerText.Label_OverrideAppAuthentication, new BooleanNode(connectionInfo.OverrideAppAuthentication));

                yield return new PropertyRowNode(
                    AnalysisServicesConnectionText.Azure_Tenant,
                    new StringNode(connectionInfo.EntraIdTenantId)
                );

                yield return new PropertyRowNode(
                    AnalysisServicesConnectionText.Azure_ClientId,
                    new StringNode(connectionInfo.EntraIdClientId)
                );

                yield return new PropertyRowNode(
                    AnalysisServicesConnectionText.Azure_AppKey,
                    PasswordNode.Create(keyProvider, connectionInfo.EntraIdClientSecret)
                );
            }
        }

        // The state argument is ignored. The table holds only the server type row, and no options
        // category is produced.
        private static IEnumerable<ISummaryNode> NullCubeServerSummary(INullCubeServerState arg)
        {
            yield return ConnectionInfoSummary(
                CubeServerType.None,
                Enumerable.Empty<PropertyRowNode>()
            );
        }

        // Prepends the server type row to the given rows and materializes them with ToArray. The
        // ITableRowNode array element type lets the PropertyRowNode sequence be concatenated
        // through covariance.
        private static CategoryNode ConnectionInfoSummary
        (
            CubeServerType serverType,
            IEnumerable<PropertyRowNode> summary
        ) => new(
            ConnectionTitle,
            new TableNode(
                new ITableRowNode[]
                {
                    new PropertyRowNode(
                        ModelServerText.ServerType,
                        new ValueNode(GetServerTypeText(serverType))
                    )
                }.Concat(summary)
                .ToArray()
            )
        );

        // Evaluated on every access, so toggling the switch between builds changes the connection
        // title.
        private static string ConnectionTitle
        {
            get
            {
                if (ModellerSwitch.ShowTabularUISettings.Enabled) return AnalysisServicesConnectionText.Title_AnalysisServiceConnection;

                return AnalysisServicesConnectionText.Title_CubeConnection;
            }
        }

        // With the switch enabled, every type uses its own localized name. With it disabled, the
        // two multidimensional types get legacy labels and any other type falls back to its
        // localized name.
        private static string GetServerTypeText(CubeServerType serverType)
        {
            if (ModellerSwitch.ShowTabularUISettings.Enabled) return serverType.GetLocalized();

            return serverType switch
            {
                CubeServerType.ByoMultiDimensional => ModelServerText.CubeServerType_Legacy_ByoMultiDimensional,
                CubeServerType.ProvisionedMultiDimensional => ModelServerText.CubeServerType_Legacy_ProvisionedMultiDimensional,
                _ => serverType.GetLocalized()
            };
        }

        private static PropertyRowNode Server(string serverName) => new(
            AnalysisServicesConnectionText.Label_Server,
            new StringNode(serverName)
        );

        private static PropertyRowNode UserName(string userName) => new(
            AnalysisServicesConnectionText.SpecifyCredentials_DomainUserNameLabel,
            new StringNode(userName)
        );

        // Static, so it takes the key provider as a parameter instead of reading the instance
        // field.
        private static PropertyRowNode Password(IKeyProvider keyProvider, string value) => new(
            AnalysisServicesConnectionText.SpecifyCredentials_PasswordLabel,
            PasswordNode.Create(keyProvider, value)
        );

        private static PropertyRowNode EnableCubeSecurity(bool enabled) => new(
            AnalysisServicesConnectionText.SpecifyCredentials_RunQueryAsUser,
            new BooleanNode(enabled)
        );

        // The options sequence is handed to TableNode as given and is not copied to an array here.
        private static CategoryNode CubeOptionsSummary(IEnumerable<PropertyRowNode> options) => new(
            AnalysisServicesConnectionText.Title_CubeOptions,
            new TableNode(options)
        );

        // A null catalog is shown as the placeholder text. An empty string is passed through
        // unchanged.
        private static PropertyRowNode DefaultCatalog(string? catalogue) => new(
            AnalysisServicesConnectionText.Label_DefaultCatalog,
            new StringNode(catalogue ?? ModellerText.EmptyPlaceholderText)
        );

        private static PropertyRowNode CacheQuery(bool enabled) => new(
            AnalysisServicesConnectionText.Label_CacheQuery,
            new BooleanNode(enabled)
        );

        // Formatted with the current formatting culture so the number matches the user's locale.
        private static PropertyRowNode Timeout(int timeout) => new(
            AnalysisServicesConnectionText.Label_Timeout,
            new ValueNode(timeout.ToString(CurrentCultures.Formatting))
        );

        private static PropertyRowNode ShowHiddenObjects(bool enabled) => new(
            AnalysisServicesConnectionText.Label_HiddenObjects,
            new BooleanNode(enabled)
        );
    }
}
