/*
 * Describes the folder resource type: a passthrough container whose children may only be folders,
 * which is not activity-logged and can be pasted without conflict. Most of the code upgrades
 * stored folder XML from schema 1.0 to 4.0 in three forward steps. The last step checks the
 * folder's localized name against known display names of special folders, and records the matching
 * special folder id in a new ExtendedProperties block. Downgrades are not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Core.Resources
{
	public class FolderTypeInfo : ResourceTypeInfo
	{
		public override Version CurrentSchemaVersion
		{
			get { return new Version(4, 0); }
		}

		public override Version MinimumUpgradableSchemaVersion
		{
			get { return new Version(1, 0); }
		}

		public override string LocalizedName
		{
			get { return CoreResourceText.Folder; }
		}

		public override bool IsContainer
		{
			get { return true; }
		}

		public override bool IsPassthrough
		{
			get { return true; }
		}

		public override bool IsActivityLoggable
		{
			get { return false; }
		}

		public override bool CanBePastedWithoutConflict
		{
			get { return true; }
		}

		/// <summary>
		/// Only Folder is yielded, so Folder is the one child type listed in this order.
		/// </summary>
		protected override IEnumerable<Type> ChildrenTypesOrder
		{
			get
			{
				yield return typeof(Folder);
			}
		}

		public override IEnumerable<IResourceUpgrade> Upgrades
		{
			get
			{
				// Steps chain by version, 1.0→2.0→3.0→4.0, so XML at 1.0 passes through all three;
				// each second lambda is the reverse step and throws NotSupportedException.
				return new[]
				{
					new BasicResourceUpgrade(new Version(1, 0), new Version(2, 0), (xml, _) => UpgradeFromV1(xml), (_, _) => throw new NotSupportedException()),
					new BasicResourceUpgrade(new Version(2, 0), new Version(3, 0), (xml, _) => LocalizableStringBackwardsCompatibility.UpgradeLocalizableStrings(xml), (_, _) => throw new NotSupportedException()),
					new BasicResourceUpgrade(new Version(3, 0), new Version(4, 0), (xml, _) => AddExtendedProperties(xml), (_, _) => throw new NotSupportedException()),
				};
			}
		}


		private static void AddExtendedProperties(XElement resourceXml)
		{
			XElement propertiesElement = resourceXml.GetPropertiesElement();
			// Any existing ExtendedProperties element is removed first, so running the step again
			// replaces the block rather than adding a second one.
			propertiesElement.Element(XName.Get("ExtendedProperties", "urn:Schemas-Pelvazo-BI-Resource"))?.Remove();

			// Null when the name matches none of the known special folder names; the properties
			// element is then written empty.
			SpecialFolderId specialFolderId = FindSpecialFolderId(resourceXml);

			var extendedPropertiesElement = new XElement(XName.Get("ExtendedProperties", "urn:Schemas-Pelvazo-BI-Resource"));
			// The TypeName string names the .NET type that the nested FolderResourceProperties
			// element is read as.
			extendedPropertiesElement.SetAttributeValue("TypeName", "GarmeFen.Core.Resources.FolderResourceProperties, GarmeFen.Core");
			var folderResourcePropertiesElement = new XElement(XName.Get("FolderResourceProperties"));
			if (specialFolderId != null)
			{
				folderResourcePropertiesElement.Add(new XElement(XName.Get("SpecialFolderId")){Value = (string)specialFolderId});
			}

			extendedPropertiesElement.Add(folderResourcePropertiesElement);
			propertiesElement.Add(extendedPropertiesElement);
		}

		/// <summary>
		/// Checks run in a fixed order and the first match wins, so a name in more than one table
		/// maps to InstalledContent before InstalledTestContent before UpgradeLogs.
		/// </summary>
		private static SpecialFolderId FindSpecialFolderId(XElement resourceXml)
		{
			var installedLibraryNames = new Dictionary<string, string>
			{
				{"en", "Installed Content"},
				{"da", "Installerede indhold"},
				{"de", "Installerede indhold"},
				{"es", "Contenido instalado"},
				{"fr", "Contenu installé"},
				{"nl", "Geïnstalleerde inhoud"},
				{"pt", "Conteúdo Instalado"},
				{"tr", "Yüklü içerik"},
			};
			var installedTestLibraryNames = new Dictionary<string, string>
			{
				{"en", "Installed Testing Content"},
				{"da", "Installeret test indhold"},
				{"de", "Installierter Test-Inhalt"},
				{"es", "Contenido de Prueba Instalado"},
				{"fr", "Contenu test installé"},
				{"nl", "Geïnstalleerd testen inhoud"},
				{"pt", "Conteúdo de Teste Instalado"},
				{"tr", "Yüklenmiş Test İçeriği"},
			};
			var upgradeLogNames = new Dictionary<string, string>
			{
				{"en", "Upgrade logs"},
				{"da", "Opgradere logs"},
				{"de", "Upgrade-Protokolle"},
				{"es", "Actualizar registros"},
				{"fr", "Journaux de mise à jour"},
				{"nl", "Upgrade van Logboeken"},
				{"pt", "Atualização dos registos"},
				{"tr", "Günlükleri yükselt"}
			};

			// Only the values are used; the culture keys play no part, so a name matches whatever
			// culture it is stored under.
			if (IsNameEqualInAnyCulture(resourceXml, installedLibraryNames.Values))
			{
				return SpecialFolderIds.InstalledContent;
			}

			if (IsNameEqualInAnyCulture(resourceXml, installedTestLibraryNames.Values))
			{
				return SpecialFolderIds.InstalledTestContent;
			}

			if (IsNameEqualInAnyCulture(resourceXml, upgradeLogNames.Values))
			{
				return SpecialFolderIds.UpgradeLogs;
			}

			return null;
		}

		private static bool IsNameEqualInAnyCulture(XElement resourceXml, IEnumerable<string> possibleNames)
		{
			var namespaceManager = new System.Xml.XmlNamespaceManager(new System.Xml.NameTable());
			namespaceManager.AddNamespace("ns", "urn:Schemas-Pelvazo-BI-Resource");
			namespaceManager.AddNamespace("str", "urn:Schemas-Pelvazo-BI-LocalizableString");

			// For names A and B this builds //ns:Properties/ns:Name//str:CultureString[@Value="A"
			// or @Value="B"], matching any culture string nested under the resource's Name.
			string xpath = "//ns:Properties/ns:Name//str:CultureString[" + possibleNames.Select(n => $"@Value=\"{n}\"").Join(" or ") + "]";
			// The prefixes ns and str in the expression resolve through the namespace manager
			// built above.
			return resourceXml.XPathSelectElements(xpath, namespaceManager).Any();
		}

		/// <summary>
		/// Strips the namespaces used in version 1 files: the root and every element in the folder
		/// namespace move to the empty namespace. Descendants in other namespaces keep their names.
		/// </summary>
		private static XElement UpgradeFromV1(XElement resourceXml)
		{
			// Move the root element into the empty namespace
			resourceXml.Name = XName.Get(resourceXml.Name.LocalName, string.Empty);

			// Remove all namespace declarations
			resourceXml.Attributes().Where(a => a.IsNamespaceDeclaration).ToList().ForEach(a => a.Remove());

			// Find and rename all elements in the non-resource namespace
			resourceXml.Descendants()
				.Where(e => e.Name.Namespace == XNamespace.Get("urn:Schemas-Pelvazo-BI-Folder"))
				.ForEach(e => { e.Name = XName.Get(e.Name.LocalName, string.Empty); });

			// The same element is mutated in place and returned.
			return resourceXml;
		}
	}
}
