/*
 * Derives MSI codes for a gateway. The upgrade code is copied from the gateway. The product and
 * package codes share one GUID: the gateway id in hex with its tail replaced by the version
 * digits.
 */
using System;
using System.Linq;
using NuGet;
using Pelvazo.Collections;

namespace ObmeDor.UI.DataGateways {
	public class DataGatewayMsiInfoGenerator : IDataGatewayMsiInfoGenerator {
		public DataGatewayMsiInfo DeriveFromGateway(SanitizedDataGateway dataGateway, SemanticVersion gatewayVersion)
		{
			Guid msiCode = AddVersionSuffix(dataGateway.Id, gatewayVersion);
			return new DataGatewayMsiInfo { UpgradeCode = dataGateway.UpgradeCode, ProductCode = msiCode, PackageCode = msiCode };
		}

		private static Guid AddVersionSuffix(Guid id, SemanticVersion semanticVersion)
		{
			var strippedId = id.ToString("N").ToList();
			var formattedVersion = semanticVersion.Version.ToString().Replace(".", string.Empty);
			strippedId.RemoveLast(formattedVersion.Length);
			strippedId.AddRange(formattedVersion);
			return Guid.Parse(new string(strippedId.ToArray()));
		}
	}
}
