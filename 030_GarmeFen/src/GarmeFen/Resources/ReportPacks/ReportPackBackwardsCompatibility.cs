namespace GarmeFen.Resources.ReportPacks
{
    /// <summary>
    /// A report pack's deferred upgrade (ReportPack.DeferredUpgrade): its slicer is upgraded against the connections
    /// of the pack's items, as Dashboard upgrades its slicers; the slicer keeps its own upgrade version, so a pack whose
    /// connections can't be queried yet is upgraded on a later call.
    /// </summary>
    public static class ReportPackBackwardsCompatibility
    {
        public static void DeferredUpgrade(ReportPack reportPack)
        {
            reportPack.Slicer?.ResourceForWrite.DeferredUpgrade(() => reportPack.Connections);
        }
    }
}
