/*
 * Drives a resource's XML through a chain of version steps taken from ResourceTypeInfo.Upgrades.
 * Upgrade picks the steps lying between the XML's schema version and the target and runs them in
 * ascending ToVersion order, feeding each the previous step's XML and gathering new resources. It
 * then stamps the target version and attaches the collected log. Downgrade first calls
 * DowngradeContent, then runs the steps' Downgrade methods from the highest FromVersion down. A
 * step throwing NotImplementedException is reported as a MissingUpgraderException or
 * MissingDowngraderException.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Extension methods for executing and managing resource upgrade/downgrade operations.
    /// </summary>
    public static class ResourceUpgradeExtensions
    {
        /// <summary>Upgrades a resource to the target version by running all applicable upgraders sequentially.</summary>
        public static ResourceUpgradeResult Upgrade(this ResourceTypeInfo resourceTypeInfo, 
            XElement resourceXml, Version targetVersion, IResourceXmlProvider resourceXmlProvider)
        {
            var log = new XmlUpgradeLog();
            var result = RunUpgraders(resourceTypeInfo, resourceXml, targetVersion, resourceXmlProvider, log);
            // The target version is written even when RunUpgraders found no step ending at it and
            // only logged a warning, and also when the XML was already at that version.
            ResourceXml.SetSchemaVersion(result.UpgradedXml, targetVersion);
            log.AddToResource(result.UpgradedXml, targetVersion);
            return result;
        }

        private static ResourceUpgradeResult RunUpgraders(
            this ResourceTypeInfo resourceTypeInfo,
            XElement resourceXml,
            Version targetVersion,
            IResourceXmlProvider resourceXmlProvider,
            IUpgradeMessageLogger logger)
        {
            var sourceVersion = ResourceXml.GetSchemaVersion(resourceXml);
            if (sourceVersion == targetVersion)
            {
                return new ResourceUpgradeResult(resourceXml);
            }
                
            // Steps are chosen by range only: a step is kept when it starts at or after the source
            // and ends at or before the target. For source 1.0 and target 3.0 with steps 0→1, 1→2,
            // 2→3 and 3→4, only 1→2 and 2→3 remain, run in that order. Whether the kept steps
            // chain without gaps is not checked.
            var upgraders = resourceTypeInfo.Upgrades
                .Where(u => u.FromVersion >= sourceVersion)
                .Where(u => u.ToVersion <= targetVersion)
                .OrderBy(u => u.ToVersion)
                .ToList();

            var lastUpgrader = upgraders.LastOrDefault();
            // Covers both an empty list and a chain that stops short of the target; the upgrade
            // still proceeds with the steps found.
            if(lastUpgrader?.ToVersion != targetVersion)
            {
                Serilog.Log.Warning("Missing upgrade for {ResourceType} from {SourceVersion} to {TargetVersion}",
                    ResourceXml.ResourceTypeName(resourceXml),
                    sourceVersion,
                    targetVersion);
            }

            return upgraders
                .Aggregate(new ResourceUpgradeResult(resourceXml),
                    (result, upgrader) =>
                    {
                        try
                        {
                            var upgradedResult = upgrader.Upgrade(result.UpgradedXml, logger, resourceXmlProvider);
                            // Each step works on the previous step's XML, and new resources from
                            // all steps are concatenated into the running result.
                            return new ResourceUpgradeResult(upgradedResult.UpgradedXml, result.NewResources.Concat(upgradedResult.NewResources));
                        }
                        catch (NotImplementedException)
                        {
                            // The exception names the failing step's own version range.
                            throw new MissingUpgraderException(
                                ResourceXml.ResourceTypeName(resourceXml), 
                                upgrader.FromVersion,
                                upgrader.ToVersion);
                        }
                    });
        }

        /// <summary>Downgrades a resource to a target version by running all applicable downgraders in reverse order.</summary>
        public static ResourceUpgradeResult Downgrade(this ResourceTypeInfo resourceTypeInfo, 
            XElement resourceXml, Version targetVersion, ExportVersion exportVersion)
        {
            var log = new XmlUpgradeLog();
            var result = RunDowngraders(resourceTypeInfo, resourceXml, targetVersion, exportVersion, log);
            // Unlike Upgrade, the collected log is not added to the resource.
            ResourceXml.SetSchemaVersion(result.UpgradedXml, targetVersion);

            return result;
        }

        private static ResourceUpgradeResult RunDowngraders(
            this ResourceTypeInfo resourceTypeInfo,
            XElement resourceXml,
            Version targetVersion,
            ExportVersion exportVersion,
            IUpgradeMessageLogger logger)
        {
            // Runs before the version check, so content is downgraded for the export version even
            // when the schema version already equals the target.
            resourceTypeInfo.DowngradeContent(resourceXml, exportVersion);

            var sourceVersion = ResourceXml.GetSchemaVersion(resourceXml);
            if (sourceVersion == targetVersion)
            {
                return new ResourceUpgradeResult(resourceXml);
            }

            // For source 3.0 and target 1.0 with steps 1→2 and 2→3, the order is 2→3 then 1→2; the
            // last step's FromVersion 1.0 matches the target, so the chain is accepted.
            var downgraders = resourceTypeInfo.Upgrades
                .Where(u => u.FromVersion >= targetVersion)
                .Where(u => u.ToVersion <= sourceVersion)
                .OrderByDescending(u => u.FromVersion)
                .ToList();

            var lastDowngrader = downgraders.LastOrDefault();
            // Unlike the upgrade path, this is fatal: an empty list or a chain not reaching down
            // to the target throws.
            if (lastDowngrader?.FromVersion != targetVersion)
            {
                throw new MissingDowngraderException(
                    ResourceXml.ResourceTypeName(resourceXml),
                    sourceVersion,
                    targetVersion);
            }

            return downgraders
                .Aggregate(new ResourceUpgradeResult(resourceXml),
                    (result, upgrader) =>
                    {
                        try
                        {
                            // Only the XML is carried forward; any new resources a downgrade step
                            // returns are dropped.
                            return new ResourceUpgradeResult(upgrader.Downgrade(result.UpgradedXml, exportVersion, logger).UpgradedXml,
                                Enumerable.Empty<NewResourceXml>());
                        }
                        catch (NotImplementedException)
                        {
                            // Reports the whole source-to-target range rather than the failing
                            // step's versions, the same as the missing-chain case above.
                            throw new MissingDowngraderException(
                                ResourceXml.ResourceTypeName(resourceXml),
                                sourceVersion,
                                targetVersion);
                        }
                    });
        }
    }

    /// <summary>Exception thrown when a required upgrader is missing between two versions.</summary>
    public class MissingUpgraderException : Exception
    {
        public MissingUpgraderException(string resourceTypeName, Version fromVersion, Version toVersion)
            : base(string.Format("Missing upgrader for {0} from version {1} to version {2}", resourceTypeName, fromVersion, toVersion))
        {

        }
    }

    /// <summary>Exception thrown when a required downgrader is missing between two versions.</summary>
    public class MissingDowngraderException : Exception
    {
        public MissingDowngraderException(string resourceTypeName, Version fromVersion, Version toVersion)
            : base(string.Format("Missing downgrader for {0} from version {1} to version {2}", resourceTypeName, fromVersion, toVersion))
        {

        }
    }

}
