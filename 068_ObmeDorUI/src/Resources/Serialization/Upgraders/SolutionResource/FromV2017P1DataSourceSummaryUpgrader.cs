using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Text;
using Pelvazo.Text.Xml;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.SolutionResource
{
    /// <summary>
    /// Upgrades data source summaries from 2017.1 to 2017.2 by adding the "Pelvazo." prefix to
    /// package ids. It applies to any resource that has a DataSources element.
    /// </summary>
    public class FromV2017P1DataSourceSummaryUpgrader : ResourceUpgrade
    {
        #region Overrides

        public override Version FromVersion
        {
            get { return new Version("2017.1"); }
        }


        public override Version ToVersion
        {
            get { return new Version("2017.2"); }
        }


        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            IEnumerable<XElement> dataSourceSummaries = resourceXml.GetElement("DataSources")?.GetElements("DataSourceSummary");

            if (dataSourceSummaries != null)
            {
                foreach (var dataSource in dataSourceSummaries)
                {
                    UpgradeDataSource(dataSource);
                }
            }

            return new ResourceUpgradeResult(resourceXml);
        }


        private static void UpgradeDataSource(XElement dataSource)
        {
            RenamePackageId(dataSource);
            UpgradeCompatibleDataSources(dataSource);
        }


        private static void UpgradeCompatibleDataSources(XElement dataSource)
        {
            // The pattern match also rejects null, so a summary without CompatibleDataSourceTypes
            // is skipped.
            if (dataSource.GetElement("CompatibleDataSourceTypes")?.GetElements("string") is IEnumerable<XElement> strings)
            {
                foreach (var item in strings)
                {
                    item.Value = GetNewPackageId(item.Value);
                }
            }
        }


        private static void RenamePackageId(XElement dataSource)
        {
            var packageId = dataSource.GetElement("PackageId");
            if (packageId != null)
            {
                packageId.Value = GetNewPackageId(packageId.Value);
            }
        }


        /// <summary>
        /// Example: "DataSource.Csv" becomes "Pelvazo.DataSource.Csv". "DataSource.SageX3Oracle" is
        /// special-cased to "Pelvazo.DataSource.SageX3.Oracle". Ids without the "DataSource."
        /// prefix, including ones already prefixed, are returned as they are, so repeating the
        /// upgrade is harmless.
        /// </summary>
        private static string GetNewPackageId(string packageId)
        {
            if (packageId == "DataSource.SageX3Oracle")
            {
                return "Pelvazo.DataSource.SageX3.Oracle";
            }
            return packageId.StartsWith("DataSource.") ? ("Pelvazo." + packageId) : packageId;
        }

        #endregion
    }
}
