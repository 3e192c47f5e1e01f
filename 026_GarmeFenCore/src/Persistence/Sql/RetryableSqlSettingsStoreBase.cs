using System;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// Runs each read and write of the decorated store through the settings retry runner, so a
    /// deadlock or change conflict is tried again.
    /// </summary>
    public abstract class RetryableSqlSettingsStore : ISystemSettingsStore, IOrgSettingsStore
    {
        private readonly ISqlSettingsRetryableOperationRunner _retryableOperationRunner;
        private readonly ISettingsStore _decorated;

        protected RetryableSqlSettingsStore(ISqlSettingsRetryableOperationRunner retryableOperationRunner, ISettingsStore decorated)
        {
            _retryableOperationRunner = retryableOperationRunner;
            _decorated = decorated;
        }

        public string GetSetting(ISetting setting) => _retryableOperationRunner.RunWithRetry(() => _decorated.GetSetting(setting));

        public void RemoveSetting(string key) => _retryableOperationRunner.RunWithRetry(() => _decorated.RemoveSetting(key));

        public void ChangeSettings(Action<ISettingWriter> doChanges) => _retryableOperationRunner.RunWithRetry(() => _decorated.ChangeSettings(doChanges));
    }
}
