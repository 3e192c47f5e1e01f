/*
 * Upgrades stored OLAP data source XML from older schema versions. Each step runs when the stored
 * version is below its threshold, so a 7.5 document gets the 8.0, 9.0 and 10.0 steps but not the
 * 7.0 log message.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Security;

namespace GarmeFen.Resources.DataSources
{
	public static class OlapDataSourceBackwardsCompatibility
	{
		const string LegacyOlapDataSourceNamespace = "urn:Schemas-Pelvazo-BI-Resources-OlapDataSource";

		public static void UpgradeXml(XElement resourceXml, Version oldSchemaVersion, IUpgradeMessageLogger logger)
		{
			if (oldSchemaVersion < new Version("7.0")) LogSystemExtensionsChanged(logger);
			// This step must run before the namespace removal, because it looks up the element in
			// the legacy namespace.
			if (oldSchemaVersion < new Version("8.0")) ConvertConnectAsLoggedInUserToConnectAsApplicationPoolUser(resourceXml, logger);
			if (oldSchemaVersion < new Version("9.0")) RemoveCustomNamespace(resourceXml);
			if (oldSchemaVersion < new Version("10.0")) LocalizableStringBackwardsCompatibility.UpgradeLocalizableStrings(resourceXml);
		}

		public static void LogSystemExtensionsChanged(IUpgradeMessageLogger log)
		{
			log.Log(new UpgradeMessage(CoreResourceText.Upgrade_SystemExtensionsChanged));
		}

		public static void RemoveCustomNamespace(XElement resourceXml)
		{
			resourceXml.Name = XName.Get(resourceXml.Name.LocalName, string.Empty);
			// ToList copies the declarations first, so removing them does not disturb the
			// enumeration. Only declarations on the root element are removed.
			resourceXml.Attributes().Where(a => a.IsNamespaceDeclaration).ToList()
				.ForEach(a => a.Remove());
			// Only descendants in the legacy namespace are renamed; elements in any other
			// namespace keep their names.
			resourceXml.Descendants().Where(e => e.Name.Namespace == XNamespace.Get(LegacyOlapDataSourceNamespace)).ForEach(
				e => e.Name = XName.Get(e.Name.LocalName, string.Empty));
		}

		public static void ConvertConnectAsLoggedInUserToConnectAsApplicationPoolUser(XElement resourceXml, IUpgradeMessageLogger logger)
		{
			var connectAsAccountElement = resourceXml.Element(MakeXName("ConnectAsAccount"));
			// Only this exact value is converted, and a message tells the user about the change.
			if (connectAsAccountElement != null && connectAsAccountElement.Value == "LoggedInUserAccount")
			{
				connectAsAccountElement.Value = ConnectAsAccount.ApplicationPoolUser.ToString();
				logger.Log(new UpgradeMessage(CoreResourceText.Upgrade_ConnectAsLoggedInUserNoLongerSupported));
			}
		}

		private static XName MakeXName(string localName)
		{
			return XName.Get(localName, LegacyOlapDataSourceNamespace);
		}
	}
}
