/*
 * Provides JSON endpoints for browsing an Analysis Services server during migration. They list the
 * connection identifiers for the current organization, list the database names on a chosen
 * connection, and load one database's cube settings as tables, languages and a date-settings flag.
 * Each cube endpoint looks up the connection by id and wraps it in a new AMO connection provider.
 * It turns a caught exception into an ErrorResponse and a debug log entry, unless AlwaysThrow is
 * true for it, in which case the exception is rethrown. Each table reports whether a model
 * pipeline already exists for it on the injected data source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Security;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.MigrationAssistant;
using ObmeDor.MigrationAssistant.CubeSettings;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Resources;
using Pelvazo.Localization;
using ObmeDor.UI.Resources.DomainReferences;
using Serilog;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;
using Microsoft.AnalysisServices;
using Pelvazo.Exceptions;

namespace ObmeDor.UI.Controllers
{
    [ResourceController]
    [Lock(LockType.Read)]
    public class CxMigrationController : Controller
    {
        public CxMigrationController(
            DataSourceResource dataSource,
            IAllAnalysisServicesConnectionProvider cubeConnectionProvider,
            Organization organization,
            ILogger logger,
            IModelPipelineSearch modelPipelineSearch,
            CubeSettingsInformationProvider cubeSettingsInformationProvider,
            IDataSourceHydrater dataSourceHydrater,
            IAdditionalDataSourcesProvider additionalDataSourcesProvider)
        {
            this.dataSource = dataSource;
            this.cubeConnectionProvider = cubeConnectionProvider;
            this.organization = organization;
            this.logger = logger;
            this.modelPipelineSearch = modelPipelineSearch;
            this.cubeSettingsInformationProvider = cubeSettingsInformationProvider;
            this.dataSourceHydrater = dataSourceHydrater;
            this.additionalDataSourcesProvider = additionalDataSourcesProvider;
        }

        /// <summary>
        /// Returns the provider's identifiers for organization.Id unchanged, with no error handling
        /// of its own.
        /// </summary>
        public JsonNetResult AvailableCubeConnections()
        {
            var identifiers = cubeConnectionProvider.GetAvailableConnectionIdentifiers(organization.Id);
            return new JsonNetResult(identifiers);
        }

        /// <summary>
        /// An unknown or unavailable connection id gives null connection info, which becomes the
        /// fixed error message instead of an exception.
        /// </summary>
        public JsonNetResult AvailableCubes(Guid cubeConnectionId)
        {
            IServerConnectionInfo connectionInfo = cubeConnectionProvider.GetServerConnectionInfo(cubeConnectionId);
            if (connectionInfo == null)
            {
                return new JsonNetResult(new ErrorResponse(ServerConnectionErrorTemplate));
            }

            IAmoServerConnectionProvider amoConnectionProvider = CreateAmoConnectionProvider(connectionInfo);
            try
            {
                // The using block disposes the AMO server connection even when enumerating the
                // databases throws, before the catch runs.
                using (Server amoServer = amoConnectionProvider.CreateAmoServerConnection())
                {
                    // Database names are sorted ascending with the default string comparer, so
                    // "Sales" and "Finance" come back as ["Finance", "Sales"].
                    List<string> availableCubes = amoServer.Databases.Cast<Database>().Select(d => d.Name).OrderBy(n => n).ToList();
                    return new JsonNetResult(new AvailableCubesResponse(availableCubes));
                }
            }
            catch (Exception ex)
            {
                // A bare throw rethrows exceptions flagged by AlwaysThrow with their original
                // stack; every other exception becomes an error response.
                if (ex.AlwaysThrow())
                {
                    throw;
                }
                // Only the server name reaches the log and the response here; the exception
                // message is not included.
                logger.Debug("Error fetching catalogs from {Server}", connectionInfo.Server);
                return new JsonNetResult(new ErrorResponse("Error fetching catalogs from " + connectionInfo.Server));
            }
        }

        public JsonNetResult LoadCubeModel(Guid cubeConnectionId, string databaseName)
        {
            IServerConnectionInfo connectionInfo = cubeConnectionProvider.GetServerConnectionInfo(cubeConnectionId);
            if (connectionInfo == null)
            {
                return new JsonNetResult(new ErrorResponse(ServerConnectionErrorTemplate));
            }

            IAmoServerConnectionProvider amoConnectionProvider = CreateAmoConnectionProvider(connectionInfo);
            try
            {
                CubeSettingsInformation cubeSettingsInformation = this.cubeSettingsInformationProvider.LoadCubeSettingsInformation(amoConnectionProvider, databaseName, dataSource.Data);
                // True only when every table shares one schema: dbo.A and dbo.B give one distinct
                // schema, so true. An empty table list gives zero and so false. Distinct is
                // case-sensitive, so "dbo" and "DBO" count as two schemas.
                bool isSingleSchema = cubeSettingsInformation.TableInformation.Select(t => t.UnsanitizedTableId.Schema).Distinct().Count() == 1;
                // Tables are sorted by schema and then by table name, ignoring case. Each table
                // calls PipelineExistsForTable, so the data source is hydrated once per table.
                List<CubeSettingsTableInformationViewModel> tables = cubeSettingsInformation.TableInformation.OrderBy(t => t.UnsanitizedTableId.Schema, StringComparer.OrdinalIgnoreCase).ThenBy(t => t.UnsanitizedTableId.Table, StringComparer.OrdinalIgnoreCase).Select(ti => new CubeSettingsTableInformationViewModel(ti.UnsanitizedTableId, isSingleSchema, this.PipelineExistsForTable(ti.UnsanitizedTableId))).ToList();
                // Each language value is an LCID; GetCultureInfo throws for an unsupported
                // identifier, and that exception falls into the catch below.
                IReadOnlyList<CxLanguageOption> languages = cubeSettingsInformation.AvailableLanguages.Select(l => new CxLanguageOption(System.Globalization.CultureInfo.GetCultureInfo(l).NativeName, l)).ToList();
                // The date flag depends only on whether the settings contain date dimension
                // settings, not on their contents.
                bool dateSettingsAvailable = cubeSettingsInformation.DateDimensionSettings != null;
                return new JsonNetResult(new CubeModelResponse(tables, languages, dateSettingsAvailable));
            }
            catch (Exception ex)
            {
                if (ex.AlwaysThrow())
                {
                    throw;
                }
                // Unlike AvailableCubes, both the log entry and the returned error include the
                // exception message, plus the server and database names.
                this.logger.Debug("Error loading cube model from {Server}.{Database}: {Message}", connectionInfo.Server, databaseName, ex.Message);
                return new JsonNetResult(new ErrorResponse("Error loading cube model from " + connectionInfo.Server + "." + databaseName + ": " + ex.Message));
            }

        }

        /// <summary>
        /// True when the pipeline search finds any existing pipeline for the table in the hydrated
        /// data source reference.
        /// </summary>
        private bool PipelineExistsForTable(VirtualTableId tableId)
        {
            var dataSourceReference = dataSourceHydrater.Hydrate(dataSource, additionalDataSourcesProvider);
            return modelPipelineSearch.FindExistingPipelines(dataSourceReference, tableId).Any();
        }

        /// <summary>
        /// Every request builds a fresh provider from the connection info; no provider is shared
        /// between actions.
        /// </summary>
        private static PelvazoServerConnectionInfoAmoServerConnectionProvider CreateAmoConnectionProvider(IServerConnectionInfo serverConnection) => new PelvazoServerConnectionInfoAmoServerConnectionProvider(serverConnection);

        private const string ServerConnectionErrorTemplate = "Selected cube server connection is not available";

        /// <summary>
        /// dataSource is used both as the cube settings input (its Data) and as the source that
        /// gets hydrated for the pipeline lookups.
        /// </summary>
        private readonly DataSourceResource dataSource;
        private readonly IAllAnalysisServicesConnectionProvider cubeConnectionProvider;
        private readonly Organization organization;
        private readonly ILogger logger;
        private readonly IModelPipelineSearch modelPipelineSearch;
        private readonly CubeSettingsInformationProvider cubeSettingsInformationProvider;
        private readonly IDataSourceHydrater dataSourceHydrater;
        private readonly IAdditionalDataSourcesProvider additionalDataSourcesProvider;
    }

    /// <summary>
    /// Pairs a display caption, the culture's native name in LoadCubeModel, with the LCID it came
    /// from.
    /// </summary>
    public class CxLanguageOption
    {
        public CxLanguageOption(string caption, int lcid)
        {
            this.Caption = caption;
            this.Lcid = lcid;
        }

        public string Caption { get; }
        public int Lcid { get; }
    }

    public class CubeSettingsTableInformationViewModel
    {
        /// <summary>
        /// With schema "dbo" and table "Sales", this gives "Sales" when single-schema and
        /// "dbo.Sales" otherwise. The encoded id is kept in either case.
        /// </summary>
        public CubeSettingsTableInformationViewModel(VirtualTableId tableId, bool isSingleSchema, bool exists)
        {
            string prefix = isSingleSchema ? "" : tableId.Schema + ".";
            this.TableId = prefix + tableId.Table;
            this.EncodedTableId = tableId.EncodedId;
            this.Exists = exists;
        }

        public string TableId { get; }
        public string EncodedTableId { get; }
        public bool Exists { get; }
    }

    public class CubeModelResponse
    {
        public CubeModelResponse(IReadOnlyList<CubeSettingsTableInformationViewModel> tables, IReadOnlyList<CxLanguageOption> languages, bool dateSettingsAvailable)
        {
            this.Tables = tables;
            this.Languages = languages;
            this.DateSettingsAvailable = dateSettingsAvailable;
        }

        public IReadOnlyList<CubeSettingsTableInformationViewModel> Tables { get; }
        public IReadOnlyList<CxLanguageOption> Languages { get; }
        public bool DateSettingsAvailable { get; }
    }

    public class AvailableCubesResponse
    {
        public AvailableCubesResponse(IReadOnlyList<string> availableCubes)
        {
            this.AvailableCubes = availableCubes;
        }

        public IReadOnlyList<string> AvailableCubes { get; }
    }

    /// <summary>
    /// The shared JSON error body for both cube endpoints; the private setter means only the
    /// constructor assigns the message.
    /// </summary>
    public class ErrorResponse
    {
        public ErrorResponse(string errorMessage)
        {
            this.ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }
    }
}
