/*
 * Runs lifecycle and status commands for one Tabular database, named by the database owner, over a
 * server connection that opens on first use. Most commands go through UsingDatabase, which finds
 * the database by name, runs a function on it and disposes it. It yields a Maybe, so callers give
 * a fallback with Or when the database is absent. Ownership compares the annotation read by the
 * annotator with the owner's Id, and a drop happens only when they match.
 */
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using ObmeDor.CubeClient;
using ObmeDor.Core.DomainModel;
using Pelvazo.Text;
using Microsoft.AnalysisServices;
using Microsoft.AnalysisServices.Tabular;
using System;
using System.Collections.Generic;

namespace ObmeDor.Ssas.Tabular
{
    public class TabularCubeCommandExecutor : ICubeCommandExecutor
    {
        private readonly IReadOnlyDatabaseOwner databaseOwner;
        private readonly ITabularCubeDatabaseCreator cubeDatabaseCreator;
        private readonly ITabularDatabaseAnnotator tabularDatabaseAnnotator;
        /// <summary>
        /// Created on first access to Value, so constructing the executor opens no connection.
        /// </summary>
        private readonly Lazy<Server> _server;

        public TabularCubeCommandExecutor(
            ITabularServerConnectionProvider connectionProvider,
            IReadOnlyDatabaseOwner databaseOwner,
            ITabularCubeDatabaseCreator cubeDatabaseCreator,
            ITabularDatabaseAnnotator tabularDatabaseAnnotator
            )
        {
            this.databaseOwner = databaseOwner;
            this.cubeDatabaseCreator = cubeDatabaseCreator;
            this.tabularDatabaseAnnotator = tabularDatabaseAnnotator;
            _server = new Lazy<Server>(connectionProvider.CreateTabularServerConnection);
        }

        public string RetrieveDiagnosticInformation()
        {
            try
            {
                return new List<string>(10)
                {
                    $"Server: {_server.Value.Name}",
                    $"Storage Engine: {_server.Value.ServerMode.ToString()}",
                    $"Database Compatability Mode: {GetDatabaseCompatabilityMode().ToString()}",
                    $"Model Compatability Level:{GetDatabaseCompatabilityLevel().ToString()}",
                    $"Supported Compatibility Levels: {_server.Value.SupportedCompatibilityLevels}",
                    $"Database: {databaseOwner.DatabaseName}",
                    $"Version: {_server.Value.Version}",
                    $"Product: {_server.Value.ProductName}",
                    $"Edition: {_server.Value.Edition.ToString()}",
                    $"Estimated size: {GetEstimatedSize()}",
                }.Join(Environment.NewLine);
            }
            catch (Exception e)
            {
                // Exceptions for which AlwaysThrow is true propagate; any other becomes a one-line
                // message instead of failing the diagnostics.
                if (e.AlwaysThrow())
                {
                    throw;
                }
                return "An error occurred while obtaining cube information: " + e.Message;
            }
        }

        private string GetEstimatedSize()
        {
            return this.UsingDatabase(db => db.EstimatedSize.ToString() + " bytes").Or("Unknown");
        }

        CompatibilityMode GetDatabaseCompatabilityMode()
        {
            return this.UsingDatabase(db => db.CompatibilityMode).Or(CompatibilityMode.Unknown);
        }

        int GetDatabaseCompatabilityLevel()
        {
            return this.UsingDatabase(db => db.CompatibilityLevel).Or(0);
        }

        public CubeStatus CheckCubeStatus()
        {
            // When no database with the owner's name exists, the fallback reports
            // DeployedByPelvazo rather than NotDeployedByPelvazo.
            return this.UsingDatabase(db =>
            {
                return HasOwnership(db) ? CubeStatus.DeployedByPelvazo : CubeStatus.NotDeployedByPelvazo;
            }).Or(CubeStatus.DeployedByPelvazo);
        }

        private bool HasOwnership(Database database)
        {
            // True only when an annotation is found and its value equals the owner's Id as text; a
            // missing annotation gives false.
            return tabularDatabaseAnnotator
                .GetPelvazoAnnotationOnDataSource(database)
                .Select(a => a.Value == databaseOwner.Id.ToString())
                .Or(false);
        }

        public void TakeOwnershipOfCube()
        {
            DoWithDatabase(db => UpdatePelvazoAnnotationOnModel(db));
        }

        private void UpdatePelvazoAnnotationOnModel(Database db)
        {
            tabularDatabaseAnnotator.UpdatePelvazoAnnotationOnDatabase(db, databaseOwner);
        }

        public void CreateDatabase()
        {
            cubeDatabaseCreator.CreateDatabaseIfRequired(_server.Value, databaseOwner);
        }

        public void RenameDatabase(string newName)
        {
            DoWithDatabase(db =>
            {
                // Both the database and its model take the new name, and Update sends the change
                // to the server; if the database is absent, nothing happens.
                db.Name = newName;
                db.Model.Name = newName;
                db.Update();
            });
        }

        public void DropDatabase()
        {
            DoWithDatabase(database =>
            {
                // A database whose annotation does not match this owner is left in place without
                // any error.
                if (HasOwnership(database))
                {
                    database.Drop();
                }
            });
        }

        public bool IsCreated()
        {
            return this.UsingDatabase(_ => true).Or(false);
        }

        public bool IsProcessed()
        {
            return this.UsingDatabase(db => db.Model.IsProcessed()).Or(false);
        }

        public void Dispose()
        {
            // Skips disposal when no connection was ever opened, so disposing an unused executor
            // does not connect.
            if (_server.IsValueCreated)
            {
                _server.Value.Dispose();
            }
        }

        private void DoWithDatabase(Action<Database> dbAction)
        {
            this.UsingDatabase(db =>
            {
                dbAction(db);
                // The dummy value only fits the action into the Func shape that UsingDatabase
                // expects; the result is discarded.
                return 0;
            });
        }

        private Maybe<T> UsingDatabase<T>(Func<Database, T> dbFunc)
        {
            return _server.Value.Databases.FindByName(databaseOwner.DatabaseName)
                .Maybe()
                .Select(db =>
                {
                    // Each call disposes the Database object it found, so every operation looks it
                    // up again by name.
                    using (db)
                    {
                        return dbFunc(db);
                    }
                });
        }
    }
}
