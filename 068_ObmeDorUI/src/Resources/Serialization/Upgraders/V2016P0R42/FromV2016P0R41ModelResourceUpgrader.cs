/*
 * Ensures a legacy ModelResource XML document carries a ModelOwners element when upgrading from
 * 2016P0R41 to 2016P0R42. Resources of other types pass through unchanged. A missing ModelOwners
 * element is created and appended. If that element has no children, the resource's ModifiedBy
 * property is copied in as a User element. Every path returns the same, possibly modified, element
 * inside a ResourceUpgradeResult.
 */
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using System;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R42;

/// <summary>
/// This is an upgrader which gets executed when deserializing legacy (version 2016P0R41) ModelResource xml and adds "ModelOwners" element to ModelResource child elements in case "ModelOwners" element is not present in existing ModelResource.
/// </summary>
public class FromV2016P0R41ModelResourceUpgrader : ResourceUpgrade
{
	/// <summary>
	/// ModelOwners and User live in no namespace, while ModifiedBy sits in the resource namespace,
	/// so both namespaces are needed to address elements.
	/// </summary>
	private static readonly XNamespace EmptyNamespace = XNamespace.Get("");
	private static readonly XNamespace ResourceNamespace = XNamespace.Get("urn:Schemas-Pelvazo-BI-Resource");

	public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
	{
		if (ResourceXml.ResourceTypeName(resourceXml) != "ModelResource")
			return new ResourceUpgradeResult(resourceXml);

		var modelOwners = resourceXml.Element(EmptyNamespace + "ModelOwners");
		if (modelOwners is null)
		{
			// The element is added before the properties check, so even a resource without a
			// properties element ends up with an empty ModelOwners.
			modelOwners = XElement.Parse("<ModelOwners></ModelOwners>");
			resourceXml.Add(modelOwners);
		}

		var properties = ResourceXml.GetPropertiesElement(resourceXml);
		if (properties is null)
			return new ResourceUpgradeResult(resourceXml);
		
		// Only an empty owners list is filled; an existing ModelOwners with children is kept as it
		// is.
		if (modelOwners.Elements().Count() == 0)
		{
			var modifiedBy = properties.Element(ResourceNamespace + "ModifiedBy");
			// Without ModifiedBy, ModelOwners stays empty.
			if (modifiedBy is null)
				return new ResourceUpgradeResult(resourceXml);
			// The XElement copy constructor clones ModifiedBy with its attributes and content.
			// Renaming the copy to User in no namespace leaves the original ModifiedBy in place.
			var user = new XElement(modifiedBy) { Name = EmptyNamespace + "User" };
			modelOwners.Add(user);
		}
		return new ResourceUpgradeResult(resourceXml);
	}

	public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
	{
		throw new NotImplementedException();
	}

	public override Version FromVersion => LegacyModellerVersion.V2016P0R41;
	public override Version ToVersion => LegacyModellerVersion.V2016P0R42;
}
