/*
 * Exposes the connection details of an OAuth-backed data source by reading through to the state
 * held in an OAuthTokenContext. Every property except ConnectionId goes through State on each
 * access. As a result, later changes to that state show up here, and the setters write straight
 * into it. ConnectionId is fixed per instance, and DataGatewayId hides the gateway when the judge
 * says this source cannot use one.
 */
namespace ObmeDor.UI.DataSource
{
    using System;
    using System.Collections.Generic;
    using GarmeFen.Core.OAuthTokens;
    using Pelvazo.Collections;
    using Pelvazo.DataSource.Api.Common.Schema;
    using ObmeDor.Core;
    using ObmeDor.Core.Source;
    using ObmeDor.DataSource;
    using ObmeDor.UI.Resources;

    public class OAuthDatasourceConnectionInfo : IDataSourceProxyConnectionInfo
    {
        private readonly OAuthTokenContext resource;
        private readonly IDataSourceSupportsDataGatewaysJudge supportsDataGatewaysJudge;

        public OAuthDatasourceConnectionInfo(OAuthTokenContext context, IDataSourceSupportsDataGatewaysJudge supportsDataGatewaysJudge)
        {
            resource = context;
            this.supportsDataGatewaysJudge = supportsDataGatewaysJudge;
            // A new Guid per instance, so two infos built for the same resource get different ids;
            // the connection factory logs it as ConnectionInfoId.
            ConnectionId = Guid.NewGuid();
        }

        public GlobalGenerationId GlobalGenerationId
        {
            get => State.GlobalGenerationId;
            set => State.GlobalGenerationId = value;
        }

        public TablesGenerationId TablesGenerationId
        {
            get => State.TablesGenerationId;
            set => State.TablesGenerationId = value;
        }

        public IDictionary<string, Guid> KeyGenerations => State.KeyGenerations;

        public IDictionary<VirtualTableId, Guid> TableKeyGenerations => State.TableKeyGenerations;

        public IDictionary<string, Guid> TablesKeyGenerations => State.TablesKeyGenerations;

        public Guid ConnectionId { get; }

        public DataSourcePackageId PackageId => State.PackageId;

        public ProcessorArchitecture ProcessorArchitecture => State.ProcessorArchitecture;

        /// <summary>
        /// The lambda runs only on a present gateway id and asks the judge on every read, using the
        /// resource metadata, the settings and the stored file. It returns null when gateways are
        /// unsupported, otherwise the id unchanged.
        /// </summary>
        public Maybe<DataGatewayId> DataGatewayId => State.DataGatewayId.Select(id =>
        {
            if (!supportsDataGatewaysJudge.SupportsDataGateways(resource.Metadata, Settings, StoredFile))
            {
                return null;
            }

            return id;
        });

        public TableAndColumns[] GetTablesAndColumns() => null;

        public IStoredFileStreamProvider StoredFile => resource.Resource.StoredFile;

        public IDataSourceSettingCollection Settings => State.Settings;

        public IReadOnlyList<OAuthTokenId> OAuthTokens
        {
            get => State.OAuthTokens;
            set => State.OAuthTokens = value;
        }

        /// <summary>
        /// Read through resource.Resource.Data on each access rather than captured in the
        /// constructor, so each property sees the current state.
        /// </summary>
        private IDataSourceState State => resource.Resource.Data;
    }
}
