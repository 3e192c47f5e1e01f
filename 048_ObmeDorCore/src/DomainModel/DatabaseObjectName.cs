/*
 * Pairs a display name with a stored database name and a flag that, when set, makes the exposed
 * database name follow the display name. Instances never change after construction, so every edit
 * goes through a clone method that returns a new object.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel {
	public class DatabaseObjectName : IDatabaseObjectName {
		private readonly DatabaseName databaseName;

		public DatabaseObjectName(DisplayName display, DatabaseName database, bool shouldUseDisplayForDatabase) {
			databaseName = database;
			Display = display;

			ShouldUseDisplayForDatabase = shouldUseDisplayForDatabase;
		}

		/// <summary>
		/// Stores the display name as the database name and sets the flag, so Database keeps
		/// following Display after CloneAndSet(DisplayName).
		/// </summary>
		public DatabaseObjectName(DisplayName name) : this(name, new DatabaseName(name), true) {}

		public DatabaseObjectName(DisplayName display, DatabaseName database) : this(display, database, false) {}

		public DisplayName Display { get; }

		public DatabaseName Database {
			// Rebuilt from Display on each read while the flag is set; otherwise the stored name.
			get { return ShouldUseDisplayForDatabase ? new DatabaseName(Display) : databaseName; }
		}

		public bool ShouldUseDisplayForDatabase { get; }

		public DatabaseName SerializableDatabaseName {
			// Stays the stored name even while the flag redirects Database.
			get { return databaseName; }
		}

		public IDatabaseObjectName CloneAndUpdate(DatabaseObjectNameUpdateOptions options) {
			DatabaseName database = databaseName;
            bool shouldUseDisplayForDatabase = ShouldUseDisplayForDatabase;

			if (options.DatabaseOptions != null) {
			    database = options.DatabaseOptions.Database;
			    shouldUseDisplayForDatabase = options.DatabaseOptions.ShouldUseDisplayForDatabase;
			}

			return new DatabaseObjectName(options.Display ?? Display, database, shouldUseDisplayForDatabase);
		}

		public IDatabaseObjectName CloneAndSet(DisplayName displayName) {
			return new DatabaseObjectName(displayName, databaseName, ShouldUseDisplayForDatabase);
		}

		public IDatabaseObjectName CloneAndSet(DatabaseName databaseName) {
			return new DatabaseObjectName(Display, databaseName, ShouldUseDisplayForDatabase);
		}

		public IDatabaseObjectName CloneAndSet(bool shouldUseDisplayForDatabase) {
			return new DatabaseObjectName(Display, databaseName, shouldUseDisplayForDatabase);
		}
	}
}
