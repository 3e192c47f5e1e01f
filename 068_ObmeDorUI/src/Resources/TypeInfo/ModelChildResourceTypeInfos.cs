/*
 * Type infos for resources that sit inside a model: common pipeline definitions (editable and
 * published), model roles and a legacy model folder, plus ModelTypesProvider with the child order
 * and the container types. Each versioned resource follows one pattern: an internal class of
 * Version constants, a public Versions class that reflects over those constants once and exposes
 * the maximum as LatestVersion, and a type info that reports it as its current schema, along with
 * a fixed minimum and upgraders from a provider. The editable and published pipeline definitions
 * share their constants and upgraders. ModelFolderTypeInfo carries one XML upgrade that rewrites
 * an old model folder as a plain folder.
 */
namespace ObmeDor.UI.Resources.TypeInfo
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml.Linq;
  using GarmeFen.Core.Resources;
  using Pelvazo.Collections;
  using ObmeDor.Core.DomainModel;
  using ObmeDor.UI.Resources.Serialization;
  using Pelvazo.Query.QueryParts;
  using Pelvazo.Serialization;
  using Pelvazo.Text;

  public class CommonPipelineDefinitionResourceTypeInfo : ResourceTypeInfo
  {
    public override string LocalizedName
    {
      get
      {
        return Localization.CommonPipelineDefinitionText.CommonPipelineDefinitionResourceName;
      }
    }

    public override PermissionRequirements PermissionRequirements
    {
      // A new requirements object is created on each read.
      get { return new DataModelingPermissionRequirements(); }
    }

    public override IEnumerable<Type> AllowedContainerTypes
    {
      // Lets a definition sit directly in a model or inside a folder.
      get { return ModelTypesProvider.ContainerTypes; }
    }

    public override Version MinimumUpgradableSchemaVersion
    {
      // Equals V2018P1, the oldest constant in CommonPipelineDefinitionResourceVersion.
      get { return new Version("2018.1"); }
    }

    public override Version CurrentSchemaVersion
    {
      get { return CommonPipelineDefinitionResourceVersions.LatestVersion; }
    }

    public override IEnumerable<IResourceUpgrade> Upgrades
    {
      get { return CommonPipelineDefinitionResourceUpgraderProvider.Upgraders; }
    }

  }

  public static class CommonPipelineDefinitionResourceVersions
  {
    private static IEnumerable<Version> GetVersions()
    {
      // Reflection reads every public static field and casts each one to Version, so any field
      // added to the constants class must be a Version. LatestVersion runs this once, on first use
      // of the class; with constants up to 2020.1, Max yields 2020.1.
      return typeof(CommonPipelineDefinitionResourceVersion)
        .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
        .Select(field => (Version)field.GetValue(null));
    }

    /// <summary>
    /// Gets the latest schema version for resources with type <see cref="CommonPipelineDefinitionResource"/> in this run-time.
    /// </summary>
    public static Version LatestVersion { get; } = GetVersions().Max();
  }

  internal static class CommonPipelineDefinitionResourceVersion
  {
    public static readonly Version V2018P1 = new Version("2018.1");
    public static readonly Version V2019P1 = new Version("2019.1");
    public static readonly Version V2019P2 = new Version("2019.2");
    public static readonly Version V2019P3 = new Version("2019.3");
    public static readonly Version V2019P4 = new Version("2019.4");
    public static readonly Version V2020P1 = new Version("2020.1");
  }

  /// <summary>
  /// Published counterpart of the definition type info. It reuses the same name, latest version,
  /// minimum and upgraders, but passes the upgraders to its base class through RegularUpgrades
  /// rather than Upgrades.
  /// </summary>
  public class PublishedCommonPipelineDefinitionResourceTypeInfo : PublishedSubResourceTypeInfo
  {
    public override string LocalizedName
    {
      get
      {
        return Localization.CommonPipelineDefinitionText.CommonPipelineDefinitionResourceName;
      }
    }

    public override Version CurrentSchemaVersion
    {
        get { return CommonPipelineDefinitionResourceVersions.LatestVersion; }
    }

    public override Version MinimumUpgradableSchemaVersion
    {
      get { return new Version("2018.1"); }
    }

    protected override IEnumerable<IResourceUpgrade> RegularUpgrades
    {
        get { return CommonPipelineDefinitionResourceUpgraderProvider.Upgraders; }
    }

  }

  public class ModelRoleResourceTypeInfo : ModellerSubResourceTypeInfo
  {
    public override string LocalizedName
    {
      get
      {
        return Localization.RoleText.Role;
      }
    }

    public override Version CurrentSchemaVersion
    {
      get { return ModelRoleResourceVersions.LatestVersion; }
    }

    public override Version MinimumUpgradableSchemaVersion
    {
      // This bound is lower than every constant in ModelRoleResourceVersion, the earliest of which
      // is 2016.1.1.
      get { return new Version("2014.0.80.1"); }
    }

    public override IEnumerable<IResourceUpgrade> Upgrades
    {
      get { return ModelRoleResourceUpgraderProvider.Upgraders; }
    }
  }

  public static class ModelRoleResourceVersions
  {
    private static IEnumerable<Version> GetVersions()
    {
      // Version compares major, minor, build and then revision. Among the constants below, 2026.3
      // is therefore the maximum and becomes LatestVersion, and 2017.1.2 ranks above 2017.1.1.
      return typeof(ModelRoleResourceVersion)
        .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
        .Select(field => (Version)field.GetValue(null));
    }

    /// <summary>
    /// Gets the latest schema version for resources with type <see cref="ModelRoleResource"/> in this run-time.
    /// </summary>
    public static Version LatestVersion { get; } = GetVersions().Max();
  }

  internal static class ModelRoleResourceVersion
  {
    public static readonly Version V2016P1R01 = new Version("2016.1.1");
    public static readonly Version V2016P1R02 = new Version("2016.1.2");
    public static readonly Version V2016P1R03 = new Version("2016.1.3");

    public static readonly Version V2017P1R01 = new Version("2017.1.1");
    public static readonly Version V2017P1R02 = new Version("2017.1.2");

    public static readonly Version V2017P2R01 = new Version("2017.2.1");
    public static readonly Version V2017P2R02 = new Version("2017.2.2");

    public static readonly Version V2017P3 = new Version("2017.3");

    public static readonly Version V2017P4 = new Version("2017.4");

    public static readonly Version V2020P1 = new Version("2020.1");

    public static readonly Version V2026P3 = new Version("2026.3");
  }

  public static class ModelTypesProvider
  {
    /// <summary>
    /// ModelResourceTypeInfo uses this sequence both as its children order and as the first part of
    /// its allowed children types.
    /// </summary>
    public static IEnumerable<Type> ChildrenTypesOrder
    {
      get
      {
        yield return typeof(Folder);
        yield return typeof(CommonPipelineDefinitionResource);
        yield return typeof(DataSourceResource);
        yield return typeof(PipelineResource);
        yield return typeof(ProcessScriptResource);
        yield return typeof(ModelRoleResource);
        yield return typeof(PelvazoNamedSet);
        yield return typeof(PelvazoCalculatedMember);
        yield return typeof(ExpressionTemplate);
      }
    }

    public static IEnumerable<Type> ContainerTypes
    {
        get
      {
        yield return typeof(ModelResource);
        yield return typeof(Folder);
      }
    }
  }

  [Obsolete("Still exists so that existing model folders will be converted to folders via a resource upgrade")]
  public class ModelFolderTypeInfo : FolderTypeInfo
  {
    public override Version CurrentSchemaVersion
    {
      get { return new Version(4, 0); }
    }

    public override IEnumerable<IResourceUpgrade> Upgrades
    {
      get
      {
        // Appends one step from schema 3.0 to the current 4.0 after the base folder upgrades. The
        // reverse delegate throws NotSupportedException, so the conversion only goes forward.
        return base.Upgrades.Append(new BasicResourceUpgrade(new Version(3, 0), new Version(4, 0),
          (xml, log) => ConvertToFolder(xml), (xml, log) => throw new NotSupportedException()));
      }
    }

    /// <summary>
    /// Mutates the given element in place. It renames the element, marks its properties as a Folder
    /// resource, and moves a non-empty IntraModelNonUniqueId into folder extended properties as
    /// SpecialFolderId.
    /// </summary>
    private static void ConvertToFolder(XElement resourceXml)
    {
      resourceXml.Name = "Folder";
      var propertiesXml = ResourceXml.GetPropertiesElement(resourceXml);

      // Assumes the properties element already has a ResourceType attribute; setting Value on a
      // missing attribute would throw.
      propertiesXml.Attribute("ResourceType").Value = "Folder";

      var intraModelId = resourceXml.Element("IntraModelNonUniqueId");
      // When the id is absent or empty, only the rename and the type change apply, and any
      // existing extended properties are left untouched.
      if (intraModelId != null && intraModelId.Value.IsNotEmpty())
      {
        // Drops any earlier ExtendedProperties element in the resource namespace first, so the one
        // added below is the only one.
        propertiesXml.Element(XName.Get("ExtendedProperties", "urn:Schemas-Pelvazo-BI-Resource"))?.Remove();

        var extendedProperties = new XElement(XName.Get("ExtendedProperties", "urn:Schemas-Pelvazo-BI-Resource"));
        extendedProperties.SetAttributeValue("TypeName", "GarmeFen.Core.Resources.FolderResourceProperties, GarmeFen.Core");

        // The folder properties and SpecialFolderId elements have no namespace, unlike
        // ExtendedProperties.
        var folderProperties = new XElement(XName.Get("FolderResourceProperties"));
        folderProperties.Add(new XElement(XName.Get("SpecialFolderId")) { Value = intraModelId.Value });

        extendedProperties.Add(folderProperties);
        propertiesXml.Add(extendedProperties);

        // Removed only after its value has been copied into SpecialFolderId, so the id is not kept
        // in two places.
        intraModelId.Remove();
      }
    }

    public override bool IsVisible
    {
      get { return false; }
    }
  }
}
