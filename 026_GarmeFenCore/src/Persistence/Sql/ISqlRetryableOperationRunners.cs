using Pelvazo.Utilities;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>Retries reads and writes of the settings tables (deadlocks, change conflicts).</summary>
    public interface ISqlSettingsRetryableOperationRunner : IRetryableOperationRunner
    {
    }

    /// <summary>Retries reads and writes of the persistence tables (deadlocks, change conflicts).</summary>
    public interface ISqlPersistenceRetryableOperationRunner : IRetryableOperationRunner
    {
    }
}
