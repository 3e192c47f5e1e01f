/*
 * Holds a pipeline's display name and the database name for its table, where a flag chooses
 * whether the database name is the stored one or derived from the display text. The CloneAndSet
 * and CloneAndUpdate methods leave the instance unchanged and return a new PipelineName.
 */
using System;
using GarmeFen.Core.Localization;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class PipelineName : IPipelineName
    {
        /// <summary>
        /// Stored database name; Database ignores it while ShouldUseDisplayForDatabase is true, but
        /// serialization and clones still carry it.
        /// </summary>
        private DatabaseName _databaseName;

        public PipelineName(LocalizableString display, DatabaseName database, bool shouldUseDisplayForDatabase)
        {
            _databaseName = database;
            Display = display;
            ShouldUseDisplayForDatabase = shouldUseDisplayForDatabase;
        }
        
        /// <summary>
        /// Stores a database name built from the text but also sets the flag, so Database keeps
        /// following Display after later renames.
        /// </summary>
        public PipelineName(LocalizableString name) : this(name, new DatabaseName(name.DefaultCultureValue), true)
        {
        }

        public PipelineName(LocalizableString display, DatabaseName database) : this(display, database, false)
        {
        }

        public LocalizableString Display { get; }

        public DatabaseName Database
        {
            get
            {
                DatabaseName result;
                // Example: flag false with no stored name throws; flag true with display text
                // Sales returns a new DatabaseName of Sales, rebuilt on every read.
                if (!ShouldUseDisplayForDatabase)
                {
                    result = _databaseName ?? throw new InvalidOperationException("Missing database name");
                }
                else
                {
                    result = new DatabaseName(Display.DefaultCultureValue);
                }
                return result;
            }
        }

        public bool ShouldUseDisplayForDatabase { get;  }

        public DatabaseName SerializableDatabaseName => _databaseName;

        public IPipelineName CloneAndSet(LocalizableString displayName)
        {
            return new PipelineName(displayName, _databaseName, ShouldUseDisplayForDatabase);
        }

        public IPipelineName CloneAndSet(DatabaseName databaseName)
        {
            return new PipelineName(Display, databaseName, ShouldUseDisplayForDatabase);
        }

        public IPipelineName CloneAndSet(bool shouldUseDisplayForDatabase)
        {
            return new PipelineName(Display, _databaseName, shouldUseDisplayForDatabase);
        }

        public IPipelineName CloneAndUpdate(DatabaseObjectNameUpdateOptions options)
        {
            var database = _databaseName;
            var shouldUseDisplayForDatabase = ShouldUseDisplayForDatabase;


            // Supplying database options always replaces the stored name, and a null database in
            // them switches to deriving it from the display.
            if (options.DatabaseOptions != null)
            {
                database = options.DatabaseOptions.Database;
                shouldUseDisplayForDatabase = options.DatabaseOptions.Database == null;
            }

            // Without a new display, the default-culture text of the current display is reused.
            var display = new LocalizableString(options.Display ?? new DisplayName(Display.DefaultCultureValue));

            return new PipelineName(display, database, shouldUseDisplayForDatabase);
        }
    }

}
