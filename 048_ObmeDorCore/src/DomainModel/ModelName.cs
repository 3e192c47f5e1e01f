/*
 * Pairs a localizable display name with a database name. A flag can make the database name follow
 * the display's default-culture value instead of the stored one. The stored database name is kept
 * even while the flag hides it, so turning the flag off brings it back.
 */
using GarmeFen.Core.Localization;

namespace ObmeDor.Core.DomainModel
{
    public class ModelName : IModelName
    {
        private DatabaseName database;

        public ModelName(LocalizableString display, DatabaseName database, bool shouldUseDisplayForDatabase)
        {
            this.database = database;
            Display = display;
            ShouldUseDisplayForDatabase = shouldUseDisplayForDatabase;
        }

        /// <summary>
        /// Stores the name's default-culture value as the database name and turns the flag on, so
        /// later display changes carry over to Database.
        /// </summary>
        public ModelName(LocalizableString name) : this(name, new DatabaseName(name.DefaultCultureValue), shouldUseDisplayForDatabase: true) { }

        public ModelName(LocalizableString display, DatabaseName database) : this(display, database, false) { }
        
        public LocalizableString Display { get; }

        public DatabaseName Database
        {
            get
            {
                if (ShouldUseDisplayForDatabase) 
                    return new DatabaseName(Display.DefaultCultureValue); // we want the database value to always be key portion of the display value

                return database;
            }
        }

        public bool ShouldUseDisplayForDatabase { get; }

        /// <summary>
        /// Returns the stored value whatever the flag says, unlike Database.
        /// </summary>
        public DatabaseName SerializableDatabaseName => database;

        /// <summary>
        /// Each CloneAndSet builds a new instance, changes one setting and keeps the other two;
        /// this instance stays unchanged.
        /// </summary>
        public IModelName CloneAndSet(LocalizableString displayName) => new ModelName(displayName, database, ShouldUseDisplayForDatabase);

        public IModelName CloneAndSet(DatabaseName databaseName) => new ModelName(Display, databaseName, ShouldUseDisplayForDatabase);

        public IModelName CloneAndSet(bool shouldUseDisplayForDatabase) => new ModelName(Display, database, shouldUseDisplayForDatabase);
    }
}
