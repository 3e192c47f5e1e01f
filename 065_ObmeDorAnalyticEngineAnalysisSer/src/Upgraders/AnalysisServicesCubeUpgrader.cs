/*
 * Brings the XMLA of a stored cube up to the latest cube version. A string that is already at the
 * latest version is returned as it is. Otherwise the version must lie between the oldest supported
 * version and the latest. The XML is then parsed with whitespace kept, and the database element is
 * found through GetDatabaseFromAlter; a DatabaseXmlElementNotFoundException is thrown if there is
 * none. Version-specific edits are applied before the document is written back to a string. Only
 * the V2016P0R01 starting version has an edit here. Other supported versions come back
 * re-serialized with no further change.
 */
using System.Xml.Linq;

using Pelvazo.JsonSerialization;
using ObmeDor.AnalyticEngine.AnalysisServices.AmoExtensions;
using ObmeDor.AnalyticEngine.AnalysisServices.Merging;
using ObmeDor.Core.Cube;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Upgraders
{
    internal class AnalysisServicesCubeUpgrader : IAnalysisServicesCubeUpgrader
    {
        public string UpgradeCube(CubeVersion startingVersion, string existingXmla)
        {
            // This check runs before the range test, so input already at the latest version is
            // never parsed.
            if (startingVersion == AnalysisServicesCubeVersions.LatestVersion)
            {
                return existingXmla;
            }

            ThrowIfStartingVersionNotSupported(startingVersion);

            var xml = XDocument.Parse(existingXmla, LoadOptions.PreserveWhitespace);

            XElement database = xml.GetDatabaseFromAlter();

            if (database == null)
            {
                throw new DatabaseXmlElementNotFoundException();
            }

            Upgrade(startingVersion, database);

            return xml.ToString();
        }

        private static void ThrowIfStartingVersionNotSupported(CubeVersion startingVersion)
        {
            if (startingVersion < AnalysisServicesCubeVersions.OldestSupportedVersion)
            {
                throw new VersionTooOldException(startingVersion.Value);
            }

            if (startingVersion > AnalysisServicesCubeVersions.LatestVersion)
            {
                throw new VersionTooNewException(startingVersion.Value);
            }
        }

        private static void Upgrade(CubeVersion startingVersion, XElement database)
        {
            if (startingVersion == AnalysisServicesCubeVersion.V2016P0R01)
            {
                new FromV2016P0R01PartitionIdUpgrader().Upgrade(database);
            }
        }
    }

    internal class FromV2016P0R01PartitionIdUpgrader : IDatabaseXmlUpgrader
    {
        public void Upgrade(XElement database)
        {
            XElement cube = database.GetCube();

            if (cube == null)
            {
                return;
            }

            foreach (XElement measureGroup in cube.GetMeasureGroups())
            {
                foreach (XElement partition in measureGroup.GetPartitions())
                {
                    XElement id = partition.GetId();

                    // Only a partition whose Id equals its measure group's Id is changed. For a
                    // group with Id Sales, a partition with Id Sales gets the fixed Id and Name,
                    // while a partition with Id Sales 2 is left alone.
                    if (id.Value == measureGroup.GetId()
                                                .Value)
                    {
                        const string DEFAULT_PARTITION_ID = "Pelvazo Partition";
                        id.Value = DEFAULT_PARTITION_ID;
                        partition.GetName()
                                 .Value = DEFAULT_PARTITION_ID;
                    }
                }
            }
        }
    }
}
