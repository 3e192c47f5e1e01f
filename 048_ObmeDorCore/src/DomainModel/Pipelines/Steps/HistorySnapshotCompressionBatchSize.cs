/*
 * System setting that holds the batch size for history snapshot compression, limited to 1 through
 * 1,000,000 and set to 50,000 when no value is stored.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    [SingleInstance]
    public class HistorySnapshotCompressionBatchSize : UnsignedIntegerSetting<ISystemSettingsStore>
    {
        public HistorySnapshotCompressionBatchSize(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
        {
            get { return "HistorySnapshotCompressionBatchSize"; }
        }

        /// <summary>
        /// Marked as a debug setting, like the compression mode setting.
        /// </summary>
        public override bool IsDebugSetting
        {
            get { return true; }
        }

        public override uint Minimum
        {
            get { return 1; }
        }

        public override uint Maximum
        {
            get { return 1000000; }
        }

        protected override uint DefaultValue
        {
            get { return 50000; }
        }
    }
}
