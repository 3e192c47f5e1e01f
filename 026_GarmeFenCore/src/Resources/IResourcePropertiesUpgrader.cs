/*
 * Converts one resource type's extended properties between FromVersion and ToVersion in both
 * directions, working on the XML and JSON forms together; ResourceTypePropertiesName names the
 * type.
 */
using System.Xml.Linq;
using Pelvazo.Serialization;

namespace GarmeFen.Core.Resources
{
	public interface IResourcePropertiesUpgrader
	{
		System.Version FromVersion { get; }
		System.Version ToVersion { get; }

		void Upgrade(XElement extendedProperties, JsonObject json);
		void Downgrade(XElement extendedProperties, JsonObject json);

		string ResourceTypePropertiesName { get; }
	}
}
