using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Serialization.Converters
{
    internal static class DatabaseObjectNameExtensions
    {
        /// <summary>
        /// Returns null when the database name follows the display name, so only custom names are
        /// written out.
        /// </summary>
        public static DatabaseName GetCustomDatabaseName(this IDatabaseObjectName name)
        {
            if (!name.ShouldUseDisplayForDatabase)
            {
                // this is a custom name, we must persist this value
                return name.SerializableDatabaseName;
            }

            return null;
        }
    }
}
