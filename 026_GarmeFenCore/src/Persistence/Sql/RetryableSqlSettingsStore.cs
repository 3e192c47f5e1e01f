/*
 * Fits the retryable SQL settings base over two caching stores, one for system and one for
 * organization settings, by passing each with the operation runner to the base constructor.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// Autofac resolves this store as one shared instance; the organization store carries no such
    /// attribute.
    /// </summary>
    [SingleInstance]
    public class RetryableSqlSystemSettingsStore : RetryableSqlSettingsStore
    {
        public RetryableSqlSystemSettingsStore(ISqlSettingsRetryableOperationRunner retryableOperationRunner,
            CachingSystemSettingsStore decorated)
            : base(retryableOperationRunner, decorated)
        {
        }
    }

    public class RetryableSqlOrganizationSettingsStore : RetryableSqlSettingsStore
    {
        public RetryableSqlOrganizationSettingsStore(ISqlSettingsRetryableOperationRunner retryableOperationRunner, CachingOrganizationSettingsStore decorated)
            : base(retryableOperationRunner, decorated)
        {
        }
    }
}
