/*
 * Manages the cube database belonging to one owner on an Analysis Services server. It reports
 * server details, checks and takes ownership, and creates, renames and drops the database; it also
 * reports whether the database exists or is processed. The AMO server connection is opened lazily
 * on first use and disposed only if it was opened. Each operation looks the database up by the
 * owner's database name. Ownership is decided by comparing an annotation on the database's data
 * source with the owner's Id, and rename and drop change nothing unless that check passes.
 */
using System;
using System.Collections.Generic;
using Microsoft.AnalysisServices;
using Pelvazo.Exceptions;
using ObmeDor.CubeClient;
using ObmeDor.Core.DomainModel;
using Pelvazo.Text;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    internal class CubeCommandExecutor : ICubeCommandExecutor, IDisposable
    {
        readonly Lazy<Server> _server;
        private readonly IReadOnlyDatabaseOwner databaseOwner;
        private readonly ICubeDatabaseCreator cubeDatabaseCreator;
        private readonly IDatabaseAnnotator databaseAnnotator;

        public CubeCommandExecutor(IAmoServerConnectionProvider connectionProvider, IReadOnlyDatabaseOwner databaseOwner, ICubeDatabaseCreator cubeDatabaseCreator, IDatabaseAnnotator databaseAnnotator)
        {
            this.databaseOwner = databaseOwner;
            this.cubeDatabaseCreator = cubeDatabaseCreator;
            this.databaseAnnotator = databaseAnnotator;
            // The connection is created on the first access to _server.Value. With the default
            // Lazy mode a failure there is cached, so later accesses rethrow the same exception.
            _server = new Lazy<Server>(connectionProvider.CreateAmoServerConnection);
        }

        public string RetrieveDiagnosticInformation()
        {
            try
            {
                return new List<string>
                {
                    "Server: " + _server.Value.Name,
                    "Storage Engine: " + _server.Value.ServerMode,
                    "Database: " + databaseOwner.DatabaseName,
                    "Version: " + _server.Value.Version,
                    "Product: " + _server.Value.ProductName,
                    "Edition: " + _server.Value.Edition
                }.Join(Environment.NewLine);
            }
            catch (Exception e)
            {
                // Exceptions flagged by AlwaysThrow propagate. Any other failure, including a
                // failed connection, is turned into a readable message instead of an exception.
                if (e.AlwaysThrow())
                {
                    throw;
                }
                return "An error occurred while obtaining cube information: " + e.Message;
            }
        }

        public CubeStatus CheckCubeStatus()
        {
            using (var database = GetDatabase())
            {
                // A database that does not exist counts as owned, so a caller may go ahead and
                // create it.
                if (database == null) return CubeStatus.Owned;
                return HasOwnership(database) ? CubeStatus.Owned : CubeStatus.Unowned;
            }
        }

        private bool HasOwnership(Database database)
        {
            // The database isn't owned by us if it has no DataSource - this is the case if it was orphaned
            // by a partially aborted publish
            var annotation = databaseAnnotator.GetPelvazoAnnotationOnDataSource(database);
            // Ownership needs the annotation's inner text to equal the owner's Id as a string; any
            // other value, or no annotation at all, means Unowned.
            return annotation != null && annotation.Value.InnerText == databaseOwner.Id.ToString();
        }

        public void TakeOwnershipOfCube()
        {
            // No ownership check is made here. An existing database is claimed whatever its
            // current annotation, and a missing one is left alone.
            using (var db = _server.Value.Databases.FindByName(databaseOwner.DatabaseName))
            {
                if (db == null)
                {
                    return;
                }

                // A database with no data source gets one created with the annotation; otherwise
                // the annotation on the existing data source is updated.
                if (db.DataSources.Count == 0)
                {
                    CreateDataSourceWithPelvazoAnnotation(db);
                }
                else
                {
                    UpdatePelvazoAnnotationOnDataSource(db);
                }
            }
        }

        private void CreateDataSourceWithPelvazoAnnotation(Database db)
        {
            databaseAnnotator.CreateDataSourceWithPelvazoAnnotation(db, databaseOwner);
        }

        private void UpdatePelvazoAnnotationOnDataSource(Database db)
        {
            databaseAnnotator.UpdatePelvazoAnnotationOnDataSource(db, databaseOwner);
        }

        public void CreateDatabase()
        {
            cubeDatabaseCreator.CreateDatabaseIfRequired(_server.Value, databaseOwner);
        }

        public void RenameDatabase(string newName)
        {
            using (var db = GetDatabase())
            {
                if (db != null && HasOwnership(db))
                {
                    // The cube within the database must also be renamed if it exists, otherwise
                    // the database re-appears in Management Studio with a new name
                    var cube = db.Cubes.FindByName(db.Name);
                    if (cube != null)
                    {
                        cube.Name = newName;
                        cube.Update();
                    }
                    db.Name = newName;
                    db.Update();
                }
            }
        }

        public void DropDatabase()
        {
            using (var db = GetDatabase())
            {
                if (db != null && HasOwnership(db))
                {
                    db.Drop();
                }
            }
        }

        public bool IsCreated()
        {
            using (var db = GetDatabase())
            {
                return db != null;
            }
        }

        public bool IsProcessed()
        {
            using (var db = GetDatabase())
            {
                // Only the Processed state counts; a database that exists in any other state
                // returns false.
                return db != null && db.State == AnalysisState.Processed;
            }
        }

        private Database GetDatabase()
        {
            return _server.Value.Databases.FindByName(databaseOwner.DatabaseName);
        }

        public void Dispose()
        {
            // Checking IsValueCreated avoids opening a connection just to dispose it.
            if (_server.IsValueCreated)
            {
                _server.Value.Dispose();
            }
        }
    }
}
