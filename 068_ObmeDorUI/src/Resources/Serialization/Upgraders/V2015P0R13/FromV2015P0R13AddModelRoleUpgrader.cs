/*
 * During the V2015P0R13 to V2015P0R14 upgrade, gives each model resource a Roles folder with one
 * role inside it. TryAddRole generates the ids, then CreateRolesFolder and CreateRole fill the XML
 * templates. Each produces a resource element and its search metadata element. The upgrade result
 * keeps the model XML as it was and lists the two new resources alongside it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2015P0R13
{
    public class FromV2015P0R13AddModelRoleUpgrader : ResourceUpgrade
    {
        /// <summary>
        /// Replacement tokens:
        /// 0: role resource id
        /// 1: model resource id
        /// 2: domain id
        /// 3: role member id 
        /// </summary>
        const string RoleResourceXmlTemplate =
@"<ModelRoleResource>
  <Properties xmlns=""urn:Schemas-Pelvazo-BI-Resource"" Id=""{0}"" UniqueId=""{0}"" ResourceType=""ModelRoleResource"" SchemaVersion=""2015.0.14"" SystemResource=""false"" Licensed=""false"" TagsUpper="""" IsTagRoot=""false"">
    <Name DefaultCulture=""en-US"" DefaultCultureValue=""PELVAZO Users"">
      <CultureStrings xmlns=""urn:Schemas-Pelvazo-BI-LocalizableString"">
        <CultureString Culture=""en-US"" Value=""PELVAZO Users"" LowerValue=""pelvazo users"" />
      </CultureStrings>
    </Name>
    <Created>2015-09-21T22:36:39.7905305Z</Created>
    <Modified>2015-09-21T22:36:39.7905305Z</Modified>
    <Description DefaultCulture=""en-US"" DefaultCultureValue="""">
      <CultureStrings xmlns=""urn:Schemas-Pelvazo-BI-LocalizableString"">
        <CultureString Culture=""en-US"" Value="""" LowerValue="""" />
      </CultureStrings>
    </Description>
    <Parent Id=""{1}"" />
    <PendingImportId xmlns:p3=""http://www.w3.org/2001/XMLSchema-instance"" p3:nil=""true"" />
    <ExtendedProperties TypeName=""ObmeDor.UI.Resources.ModelRoleResourceProperties, ObmeDor.UI"">
      <ModelRoleResourceProperties xmlns="""">
        <DomainId>{2}</DomainId>
      </ModelRoleResourceProperties>
    </ExtendedProperties>
  </Properties>
  <DeferredUpgradeVersion xmlns=""urn:Schemas-Pelvazo-BI-Resource"">0</DeferredUpgradeVersion>
  <JsonString>{{
  ""$id"": ""1"",
  ""$type"": ""ObmeDor.SerializationModel.SRole, ObmeDor.SerializationModel"",
  ""Id"": ""{2}"",
  ""Name"": ""PELVAZO Users"",
  ""Description"": """",
  ""AllMemberAccess"": false,
  ""Members"": {{
    ""$id"": ""2"",
    ""$type"": ""System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SRoleMember, ObmeDor.SerializationModel]], mscorlib"",
    ""$values"": [
      {{
        ""$id"": ""3"",
        ""$type"": ""ObmeDor.SerializationModel.SRoleMember, ObmeDor.SerializationModel"",
        ""Id"": ""{3}"",
        ""Name"": ""Pelvazo Users With Access To Model 45B847F8-A89A-45B8-B630-3DB529E49C56"",
        ""FriendlyName"": ""Users with Access to Model"",
        ""MemberType"": """",
        ""Provider"": ""Pelvazo Groups 2AD20593-DCB4-4236-9908-3B35ED7348F2""
      }}
    ]
  }},
  ""ChangedSinceLastUpdate"": true,
  ""LastUsedProvider"": ""Pelvazo Groups 2AD20593-DCB4-4236-9908-3B35ED7348F2"",
  ""Permissions"": {{
    ""$id"": ""4"",
    ""$type"": ""ObmeDor.SerializationModel.SRoleModelPermissions, ObmeDor.SerializationModel"",
    ""SchemaPermissions"": {{
      ""$id"": ""5"",
      ""$type"": ""ObmeDor.SerializationModel.SRoleSchemaPermissions, ObmeDor.SerializationModel"",
      ""AllAccess"": true,
      ""Modules"": {{
        ""$id"": ""6"",
        ""$type"": ""System.Collections.Generic.List`1[[System.String, mscorlib]], mscorlib"",
        ""$values"": []
      }},
      ""Pipelines"": {{
        ""$id"": ""7"",
        ""$type"": ""System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SPipelineReference, ObmeDor.SerializationModel]], mscorlib"",
        ""$values"": []
      }}
    }},
    ""DimensionPermissions"": {{
      ""$id"": ""8"",
      ""$type"": ""System.Collections.Generic.List`1[[ObmeDor.SerializationModel.SRoleDimensionPermissions, ObmeDor.SerializationModel]], mscorlib"",
      ""$values"": []
    }}
  }}
}}</JsonString>
</ModelRoleResource>";

        /// <summary>
        /// Replacement tokens:
        /// 0: role resource id
        /// 1: model resource id
        /// </summary>
        const string RoleSearchMetadataTemplate =
@"<SearchMetadata xmlns=""urn:Schemas-Pelvazo-BI-Resource"">
  <Properties UniqueId=""{0}"" ResourceType=""ModelRoleResource"" SchemaVersion=""2015.0.14"" TagsUpper="""">
    <Name DefaultCulture=""en-US"" DefaultCultureValue=""PELVAZO Users"">
      <CultureStrings xmlns=""urn:Schemas-Pelvazo-BI-LocalizableString"">
        <CultureString Culture=""en-US"" Value=""PELVAZO Users"" LowerValue=""pelvazo users"" />
      </CultureStrings>
    </Name>
    <Description DefaultCulture=""en-US"" DefaultCultureValue="""">
      <CultureStrings xmlns=""urn:Schemas-Pelvazo-BI-LocalizableString"">
        <CultureString Culture=""en-US"" Value="""" LowerValue="""" />
      </CultureStrings>
    </Description>
    <PendingImportId xmlns:p3=""http://www.w3.org/2001/XMLSchema-instance"" p3:nil=""true"" />
    <ExtendedProperties TypeName=""ObmeDor.UI.Resources.ModelRoleResourceProperties, ObmeDor.UI"">
      <ModelRoleResourceProperties xmlns="""">
        <DomainId>{1}</DomainId>
      </ModelRoleResourceProperties>
    </ExtendedProperties>
  </Properties>
  <ResourceReferences />
</SearchMetadata>";

        /// <summary>
        /// Replacement tokens:
        /// 0: folder resource id
        /// 1: model resource id
        /// </summary>
        const string FolderResourceXmlTemplate =
@"<folder:ModelFolder xmlns=""urn:Schemas-Pelvazo-BI-Resource"" xmlns:folder=""urn:Schemas-Pelvazo-BI-Folder"">
  <Properties Id=""{0}"" UniqueId=""{0}"" ResourceType=""ModelFolder"" SchemaVersion=""1.0"" SystemResource=""false"" Licensed=""false"" TagsUpper="""" IsTagRoot=""false"">
    <Name DefaultCulture=""en-US"" DefaultCultureValue=""Roles"">
      <CultureStrings xmlns=""urn:Schemas-Pelvazo-BI-LocalizableString"">
        <CultureString Culture=""en-US"" Value=""Roles"" LowerValue=""roles"" />
      </CultureStrings>
    </Name>
    <Created>2016-08-08T04:51:52.7251208Z</Created>
    <Modified>2016-08-08T04:51:52.7251208Z</Modified>
    <Description DefaultCulture=""en-US"" DefaultCultureValue="""">
      <CultureStrings xmlns=""urn:Schemas-Pelvazo-BI-LocalizableString"">
        <CultureString Culture=""en-US"" Value="""" LowerValue="""" />
      </CultureStrings>
    </Description>
    <Parent Id=""{1}"" />
    <ExtendedProperties />
  </Properties>
  <DeferredUpgradeVersion>0</DeferredUpgradeVersion>
  <folder:IntraModelNonUniqueId>Roles 0E427F9E-D622-47C3-9C0B-4059EED0C7FC</folder:IntraModelNonUniqueId>
</folder:ModelFolder>";

        /// <summary>
        /// Replacement tokens:
        /// 0: folder resource id
        /// </summary>
        private const string FolderSearchMetadataTemplate =
@"<SearchMetadata xmlns:folder=""urn:Schemas-Pelvazo-BI-Folder"" xmlns=""urn:Schemas-Pelvazo-BI-Resource"">
  <Properties UniqueId=""{0}"" ResourceType=""ModelFolder"" SchemaVersion=""1.0"">
    <Name DefaultCulture=""en-US"" DefaultCultureValue=""Roles"">
      <CultureStrings xmlns=""urn:Schemas-Pelvazo-BI-LocalizableString"">
        <CultureString Culture=""en-US"" Value=""Roles"" LowerValue=""roles"" />
      </CultureStrings>
    </Name>
    <Description DefaultCulture=""en-US"" DefaultCultureValue="""">
      <CultureStrings xmlns=""urn:Schemas-Pelvazo-BI-LocalizableString"">
        <CultureString Culture=""en-US"" Value="""" LowerValue="""" />
      </CultureStrings>
    </Description>
    <PendingImportId xmlns:p4=""http://www.w3.org/2001/XMLSchema-instance"" p4:nil=""true"" />
    <ExtendedProperties />
  </Properties>
  <ResourceReferences />
</SearchMetadata>";

        /// <summary>
        /// These versions match the SchemaVersion values the templates write: 1.0 for the folder
        /// and 2015.0.14 for the role.
        /// </summary>
        public override IEnumerable<VersionSpecificResource> NewResources => new[]
        {
            new VersionSpecificResource("ModelFolder", new Version("1.0")),
            new VersionSpecificResource("ModelRoleResource", new Version("2015.0.14"))
        };
        
        public override ResourceUpgradeResult Upgrade(XElement resourceXml, IUpgradeMessageLogger logger, IResourceXmlProvider resourceXmlProvider)
        {
            // Only model resources get a role; every other resource is returned as it came in.
            if (ResourceXml.ResourceTypeName(resourceXml) != "ModelResource")
            {
                return new ResourceUpgradeResult(resourceXml);
            }
            return TryAddRole(resourceXml);
        }

        private ResourceUpgradeResult TryAddRole(XElement resourceXml)
        {
            // The model's id becomes the new folder's Parent.
            var modelResourceId = new Guid(ResourceXml.ResourceId(resourceXml));
            // This Guid becomes the folder's Id and UniqueId and, passed to CreateRole, the role's
            // Parent, which places the role inside the folder.
            var roleResourceId = Guid.NewGuid();
            var newFolderResourceXml = CreateRolesFolder(modelResourceId, roleResourceId);
            var newRoleResourceXml = CreateRole(roleResourceId);
            // The folder is listed before the role that names it as Parent.
            return new ResourceUpgradeResult(resourceXml, new[] { newFolderResourceXml, newRoleResourceXml });
        }

        /// <summary>
        /// Fills the role template: a fresh resource id for Id and UniqueId, the folder id as
        /// Parent, and a fresh domain id used both as DomainId and as the role's JSON Id. A further
        /// fresh Guid becomes the single member's Id.
        /// </summary>
        private NewResourceXml CreateRole(Guid folderResourceId)
        {
            // New Guids are made on every call, so each upgraded model gets its own role, domain
            // and member ids.
            var resourceId = Guid.NewGuid();
            var domainId = Guid.NewGuid();
            // The embedded JSON doubles its braces, so only the numbered tokens act as
            // placeholders when the template is formatted.
            var resourceXml = XElement.Parse(RoleResourceXmlTemplate.FormatWith(resourceId, folderResourceId, domainId, Guid.NewGuid()));
            // The metadata gets the same resource id as UniqueId and the same domain id in its
            // DomainId element, so it stays in step with the resource XML.
            var metadataXml = XElement.Parse(RoleSearchMetadataTemplate.FormatWith(resourceId, domainId));
            return new NewResourceXml(resourceXml, metadataXml);
        }

        /// <summary>
        /// The folder resource and its metadata share the folder id; only the resource carries the
        /// model id, as Parent.
        /// </summary>
        private static NewResourceXml CreateRolesFolder(Guid modelResourceId, Guid folderResourceId)
        {
            var resourceXml = XElement.Parse(FolderResourceXmlTemplate.FormatWith(folderResourceId, modelResourceId));
            var metadataXml = XElement.Parse(FolderSearchMetadataTemplate.FormatWith(folderResourceId));
            return new NewResourceXml(resourceXml, metadataXml);
        }

        public override Version FromVersion => LegacyModellerVersion.V2015P0R13;

        public override Version ToVersion => LegacyModellerVersion.V2015P0R14;

        public override ResourceUpgradeResult Downgrade(XElement resourceXml, ExportVersion exportVersion, IUpgradeMessageLogger logger)
        {
            // The added folder and role are not removed here; downgrading always throws.
            throw new NotSupportedException();
        }
    }
}
