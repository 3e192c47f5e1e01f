using GarmeFen.Core.Localization;

namespace ObmeDor.Core.DomainModel
{
    /// <summary>
    /// Mirrors IDatabaseObjectName but uses a localizable display name.
    /// </summary>
    public interface IModelName 
    {
        LocalizableString Display { get; }
        DatabaseName Database { get; }
        bool ShouldUseDisplayForDatabase { get; }
        DatabaseName SerializableDatabaseName { get; }

        /// <summary>
        /// CloneAndSet returns a new name and leaves this one unchanged.
        /// </summary>
        IModelName CloneAndSet(LocalizableString displayName);
        IModelName CloneAndSet(DatabaseName databaseName);
        IModelName CloneAndSet(bool shouldUseDisplayForDatabase);
    }
}
