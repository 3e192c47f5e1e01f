/*
 * UpgradeResource converts a resource's XML to a target version and takes an
 * IResourceVersionConverterStrategy on each call. The strategy's members check that embedded
 * resources and the resource itself can convert, then convert, each given the ResourceTypeInfo.
 * Only the conversion member receives the IResourceXmlProvider and returns a
 * ResourceUpgradeResult. ResourceVersionComparison names whether a version is too old or too new.
 */
using System.Xml.Linq;

using GarmeFen.Core.Persistence;

namespace GarmeFen.Core.Resources
{
	public interface IResourceUpgrader
	{
		ResourceUpgradeResult UpgradeResource(XElement resourceXml, System.Version toVersion, IResourceXmlProvider resourceXmlProvider, IResourceVersionConverterStrategy strategy);
	}

	public interface IResourceVersionConverterStrategy
	{
		void EnsureEmbeddedResourcesCanConvert(XElement resourceXml, System.Version toVersion, bool isEmbedded, ResourceTypeInfo resourceTypeInfo, System.Collections.Generic.IEnumerable<XElement> embeddedResources);
		void EnsureResourceCanConvert(XElement resourceXml, System.Version toVersion, ResourceTypeInfo resourceTypeInfo);
		ResourceUpgradeResult ConvertResource(XElement resourceXml, System.Version toVersion, IResourceXmlProvider resourceXmlProvider, ResourceTypeInfo resourceTypeInfo);
	}

	public enum ResourceVersionComparison
	{
		VersionTooOld,
		VersionTooNew
	}
}
