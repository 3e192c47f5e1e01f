/*
 * System setting that selects how history snapshots are compressed. It defaults to Lz4Transposed
 * when no value is stored, and the snapshotter reads it once per snapshot.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps
{
    [SingleInstance]
    public class HistorySnapshotCompressionModeSetting : EnumSetting<ISystemSettingsStore, HistorySnapshotCompressionMode>
    {
        public HistorySnapshotCompressionModeSetting(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
        {
            get { return "HistorySnapshotCompressionMode"; }
        }

        public override bool IsDebugSetting
        {
            get { return true; }
        }

        protected override HistorySnapshotCompressionMode DefaultValue
        {
            get { return HistorySnapshotCompressionMode.Lz4Transposed; }
        }
    }
}
