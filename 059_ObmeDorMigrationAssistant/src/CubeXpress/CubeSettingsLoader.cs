/*
 * Reads CubeSettings stored on an Analysis Services database. LoadCubeSettings opens a server
 * connection through the provider, checks the connection, checks the stored wizard version, and
 * only then deserializes the settings annotation. Both the version and the settings are read as
 * annotations from the first data source of the named database. Failures detected here surface as
 * HumanReadableException with a user-facing message, and the server is disposed whether the call
 * returns or throws.
 */
using System;
using Microsoft.AnalysisServices;
using Pelvazo.Exceptions;

namespace ObmeDor.MigrationAssistant.CubeXpress
{
    using DataSource = Microsoft.AnalysisServices.DataSource;
    public class CubeSettingsLoader
    {
        private readonly IAmoServerConnectionProvider _connectionProvider;
        private readonly string _databaseName;
        public static readonly Version LatestVersion = new Version("2.5.0.0");

        public CubeSettingsLoader(IAmoServerConnectionProvider connectionProvider, string databaseName)
        {
            _connectionProvider = connectionProvider;
            _databaseName = databaseName;
        }

        public CubeSettings LoadCubeSettings()
        {
            // The using block disposes the AMO server on every exit path, including the exceptions
            // thrown by the checks.
            using (Server server = _connectionProvider.CreateAmoServerConnection())
            {
                // The order matters: the version check runs first, so a cube from an unsupported
                // version is rejected before its settings are deserialized.
                new CubeConnectionVerifier().VerifyConnectionValid(server, _databaseName);
                VerifyVersionValid(server, _databaseName);
                return LoadCubeSettings(server, _databaseName);
            }
        }

        private const string WizardVersionAnnotationsKey = "Pelvazo.CustomizationWizard.UserInterface.WizardVersion";
        private const string CubeSettingsAnnotationsKey = "Pelvazo.CustomizationWizard.CubeSettings";
        private const string V2P5R0 = "2.5.0.0";

        private static void VerifyVersionValid(Server server, string databaseName)
        {
            var cubeVersion = LoadCubeVersion(server, databaseName);
            // Null means the annotation is missing or has no value, because GetAnnotation returns
            // default(T) in those cases.
            if (cubeVersion == null)
            {
                throw new HumanReadableException("The cube you have selected was not created using Pelvazo CubeXpress. Please create a new cube.");
            }

            if (cubeVersion.VersionTooOld)
            {
                throw new HumanReadableException("The cube you have selected was created using an earlier version of Pelvazo CubeXpress and is not supported. Please upgrade your cube with the latest version of Pelvazo CubeXpress.");
            }

            if (cubeVersion.VersionTooNew)
            {
                throw new HumanReadableException("The cube you have selected was created using a later version of Pelvazo CubeXpress and is not supported. Please create a new cube.");
            }
        }

        private static CubeSettings LoadCubeSettings(Server server, string databaseName)
        {
            CubeSettings cubeSettings = LoadAnnotationFromDataSource<CubeSettings>(server, databaseName,
                CubeSettingsAnnotationsKey);

            // Same null meaning as for the version: the settings annotation is absent or empty.
            if (cubeSettings == null)
            {
                throw new HumanReadableException("The cube you have selected was not created using Pelvazo CubeXpress. Please create a new cube.");
            }

            return cubeSettings;
        }

        private static CubeVersion LoadCubeVersion(Server server, string databaseName)
        {
            return LoadAnnotationFromDataSource<CubeVersion>(server, databaseName,
                WizardVersionAnnotationsKey);
        }

        /// <summary>
        /// Each call looks up the data source again. Only the annotation read is inside the try
        /// block. Messages from GetDataSource pass through unchanged, while any read or
        /// deserialization error is wrapped, keeping the original as the inner exception.
        /// </summary>
        private static T LoadAnnotationFromDataSource<T>(Server server, string databaseName, string annotationsKey)
        {
            DataSource dataSource = GetDataSource(server, databaseName);
            try
            {
                return new ModelComponentAnnotationLoader().GetAnnotation<T>(dataSource, annotationsKey);
            }
            catch (Exception e)
            {
                throw new HumanReadableException("There was an error reading the Pelvazo CubeXpress settings from the cube.", e);
            }
        }

        private static DataSource GetDataSource(Server server, string databaseName)
        {
            // The null check treats an unknown database name as a missing database.
            Database database = server.Databases.FindByName(databaseName);
            if (database == null)
            {
                throw new HumanReadableException("The database (" + databaseName + ") does not exist on the server.");
            }

            // Checked before indexing, so an empty collection produces a readable message instead
            // of an index error.
            if (database.DataSources.Count == 0)
            {
                throw new HumanReadableException("This is not a valid Pelvazo CubeXpress cube, no data source exists.");
            }

            return GetDataSource(database);
        }

        private static DataSource GetDataSource(Database db)
        {
            // Settings are always read from the first data source; any further data sources are
            // ignored.
            return db.DataSources[0];
        }
    }
}
