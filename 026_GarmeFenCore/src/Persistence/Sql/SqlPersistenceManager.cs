/*
 * Stores portal data in SQL through a new PelvazoDBDataContext opened for each call from the
 * configured connection string, so no context or change tracking is shared between calls.
 * Resources are read either directly with LINQ or through SQL that ChildResourceSearchQueryFactory
 * builds and Run executes, which returns each row's XML with a child count. Descendant and
 * organization-wide searches first collect ids level by level with DescendantIds and
 * OrganizationRootIds, then run one child query per parent id. Every write uses one upsert
 * pattern: find the row by id, insert it when absent, overwrite its columns and submit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Serialization;
using Localization = GarmeFen.Core.Localization;

namespace GarmeFen.Core.Persistence.Sql
{
    /// <summary>
    /// The persistence manager over the portal database (PelvazoDBDataContext): resources and their XML in
    /// dbo.Resource (deleted rows stay, flagged, until RemoveDeletedResources purges them), organizations, policies,
    /// roles and profiles as XML rows, languages in dbo.Language. An organization's resources are the resource trees
    /// whose roots (no parent) carry the organization's root policy.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IPersistenceManager), typeof(IResourceProvider), typeof(IResourceXmlProvider), typeof(IOrganizations) })]
    public class SqlPersistenceManager : IPersistenceManager
    {
        // Read on every Context call, so a configuration set or changed after construction takes
        // effect on the next operation.
        private readonly IDatabaseConfigurationStore _databaseConfigurationStore;
        // Builds the SQL and parameter values that Run executes for child searches; it is created
        // once and shared by all calls.
        private readonly ChildResourceSearchQueryFactory _queries = new ChildResourceSearchQueryFactory();

        public SqlPersistenceManager(IDatabaseConfigurationStore databaseConfigurationStore)
        {
            _databaseConfigurationStore = databaseConfigurationStore;
        }

        // Each operation gets its own context and disposes it with using, so the connection is
        // released when the method ends; every data method inherits the
        // DatabaseNotConfiguredException thrown here when no configuration is set.
        private PelvazoDBDataContext Context()
        {
            var configuration = _databaseConfigurationStore.DatabaseConfiguration
                                ?? throw new DatabaseNotConfiguredException();
            return new PelvazoDBDataContext(configuration.DbConnectionString);
        }

        /// <summary>
        /// True when a database is configured and answers a query.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                // Checked before Context is called, so an unconfigured store reports offline
                // instead of throwing.
                if (_databaseConfigurationStore.DatabaseConfiguration == null)
                {
                    return false;
                }
                // Any failure to connect or query, including a bad connection string, is reported
                // as offline rather than thrown.
                try
                {
                    using var context = Context();
                    return context.ExecuteQuery<int>("SELECT 1").Single() == 1;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        #region Resources

        public Resources.Resource GetResource(Guid resourceId)
        {
            // Passes false so that flagged rows are excluded, which makes a deleted resource read
            // as null even though its XML is still stored; GetResourceXml's own default includes
            // deleted rows.
            var xml = GetResourceXml(resourceId, false);
            return xml == null ? null : ResourceXml.Deserialize(xml);
        }

        public ResourceProperties GetResourceProperties(Guid resourceId)
        {
            using var context = Context();
            // ToList runs the query first, so the stored properties XML is deserialized in memory
            // rather than translated to SQL; the result is null when the id is missing or flagged
            // deleted.
            return context.Resources.Where(r => r.ResourceId == resourceId && !r.Deleted)
                .Select(r => r.ResourceProperties).ToList()
                .Select(x => x.Deserialize<ResourceProperties>()).FirstOrDefault();
        }

        public bool ResourceExists(Guid resourceId)
        {
            using var context = Context();
            return context.Resources.Any(r => r.ResourceId == resourceId && !r.Deleted);
        }

        public IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // HasChildren is not stored in the properties XML; it is set from the ChildCount
            // column the query returns, so any counted child makes it true.
            return Run(_queries.CreateGetChildResourcePropertiesQuery(parentResourceId, searchFilters))
                .Select(r =>
                {
                    var properties = r.Xml.Deserialize<ResourceProperties>();
                    properties.HasChildren = r.ChildCount > 0;
                    return properties;
                }).ToList();
        }

        public IEnumerable<Resources.Resource> GetChildResources(Guid parentResourceId)
        {
            // Same as SearchChildResources with no filters.
            return SearchChildResources(parentResourceId);
        }

        public IEnumerable<Resources.Resource> SearchChildResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // Filters are applied in the generated SQL, and only the matching rows' XML is
            // deserialized.
            return ChildXml(parentResourceId, searchFilters).Select(ResourceXml.Deserialize).ToList();
        }

        public IEnumerable<Resources.Resource> SearchDescendantResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // Returns every descendant but not the parent itself, because each id from
            // DescendantIds contributes only its children.
            return GetDescendantResourcesXml(parentResourceId, searchFilters).Select(ResourceXml.Deserialize).ToList();
        }

        public IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // DescendantIds walks without filters, so a filtered-out resource's children can still
            // appear. Example: for P with child C and grandchild G, the ids are [P, C, G], and the
            // child queries yield C under P, G under C and nothing under G, giving [C, G].
            return DescendantIds(new[] { parentResourceId })
                .SelectMany(id => SearchChildResourceProperties(id, searchFilters)).ToList();
        }

        public IEnumerable<Resources.Resource> SearchAllResources(Guid organizationId, PersistenceLogLevel logLevel, params ISearchFilter[] searchFilters)
        {
            // The ids paired with the XML by GetResourcesXml are dropped; only the XML is
            // deserialized.
            return GetResourcesXml(organizationId, searchFilters).Select(pair => ResourceXml.Deserialize(pair.Value)).ToList();
        }

        public IEnumerable<ResourceProperties> SearchAllResourceProperties(Guid organizationId, params ISearchFilter[] searchFilters)
        {
            // Roots are resources with no parent, so they are fetched as children of Guid.Empty
            // and kept only if their id is among the organization's roots. The filters apply to
            // the roots as well, and the descendants follow them in the level order that
            // DescendantIds produces.
            var roots = OrganizationRootIds(organizationId);
            return SearchChildResourceProperties(Guid.Empty, searchFilters).Where(p => roots.Contains(p.Id))
                .Concat(DescendantIds(roots).SelectMany(id => SearchChildResourceProperties(id, searchFilters))).ToList();
        }

        public IEnumerable<string> ResourceTags(Guid rootResourceId, params ISearchFilter[] searchFilters)
        {
            // Collects tags from the root's descendants only, because
            // SearchDescendantResourceProperties leaves out the root; each tag is listed once.
            return SearchDescendantResourceProperties(rootResourceId, searchFilters).SelectMany(p => p.TagList).Distinct().ToList();
        }

        public void CreateResource(Resources.Resource resource)
        {
            // Unlike SaveResource, this always inserts and never looks for an existing row with
            // the same id.
            CreateResource(resource.Serialize(), resource.Properties, null);
        }

        public void SaveResource(Resources.Resource resource, ResourceRevision revision = ResourceRevision.CreateNew)
        {
            // Upserts through Save, so an existing row, including one flagged deleted, is
            // overwritten and undeleted.
            Save(resource.Serialize(), resource.Properties);
        }

        public void SaveResource(XElement resourceXml)
        {
            // The properties are taken from the XML itself by GetResourceProperties rather than
            // passed in separately.
            Save(resourceXml, resourceXml.GetResourceProperties());
        }

        public void CreateResource(XElement resourceXml, ResourceProperties resourceProperties, XElement searchMetadataXml)
        {
            using var context = Context();
            // The row key comes from the properties' Id, not from the XML.
            var row = new Sql.Resource { ResourceId = resourceProperties.Id };
            Fill(row, resourceXml, resourceProperties);
            context.Resources.InsertOnSubmit(row);
            context.SubmitChanges();
        }

        private void Save(XElement resourceXml, ResourceProperties properties)
        {
            using var context = Context();
            // The lookup does not exclude deleted rows, so saving a deleted resource reuses its
            // existing row.
            var row = context.Resources.FirstOrDefault(r => r.ResourceId == properties.Id);
            if (row == null)
            {
                row = new Sql.Resource { ResourceId = properties.Id };
                context.Resources.InsertOnSubmit(row);
            }
            Fill(row, resourceXml, properties);
            // Clears the flag on this row only; descendants that DeleteResource flagged stay
            // deleted.
            row.Deleted = false;
            context.SubmitChanges();
        }

        // A missing parent or policy is stored as Guid.Empty, and that value is what marks a root
        // for ChildXml(Guid.Empty) and OrganizationRootIds. The type falls back to the type name
        // read from the XML when the properties leave it null. ResourceName holds only the name's
        // default-culture value.
        private static void Fill(Sql.Resource row, XElement resourceXml, ResourceProperties properties)
        {
            row.ParentId = properties.Parent?.Id ?? Guid.Empty;
            row.PolicyId = properties.Policy?.Id ?? Guid.Empty;
            row.PolicyRoot = properties.PolicyRoot;
            row.ResourceType = properties.ResourceType ?? resourceXml.ResourceTypeName();
            row.ResourceName = properties.Name?.DefaultCultureValue;
            row.ResourceXml = resourceXml;
            row.ResourceProperties = properties.Serialize(ResourceXml.ResourceSerializerNamespaces);
        }

        public void DeleteResource(Resources.Resource resource, string userId)
        {
            DeleteResource(resource.Properties, userId);
        }

        /// <summary>
        /// Flags the resource and everything below it deleted.
        /// </summary>
        public void DeleteResource(ResourceProperties resourceProperties, string userId)
        {
            // The resource itself is always included, even if it is already flagged; below it only
            // non-deleted rows are walked, so anything under an already-deleted child is not
            // reached.
            var ids = DescendantIds(new[] { resourceProperties.Id });
            using var context = Context();
            // Rows are only flagged, not removed; RemoveDeletedResources purges them later.
            foreach (var row in context.Resources.Where(r => ids.Contains(r.ResourceId)).ToList())
            {
                row.Deleted = true;
            }
            context.SubmitChanges();
        }

        /// <summary>
        /// Every resource whose XML names the source resource's id names the target's instead.
        /// </summary>
        public void ReplaceResource(Resources.Resource sourceResource, Resources.Resource targetResource, string userId)
        {
            // Ids are matched in Guid.ToString's default lower-case hyphenated form, so only
            // occurrences written that way in the XML are replaced.
            var source = sourceResource.Id.ToString();
            var target = targetResource.Id.ToString();
            using var context = Context();
            // Every live row except the source is loaded and scanned in memory; the source's own
            // XML and all deleted rows stay unchanged.
            foreach (var row in context.Resources.Where(r => !r.Deleted && r.ResourceId != sourceResource.Id).ToList())
            {
                var xml = row.ResourceXml.ToString();
                if (xml.Contains(source))
                {
                    // Plain text replacement over the whole serialized XML, attributes and text
                    // alike, followed by a reparse.
                    row.ResourceXml = XElement.Parse(xml.Replace(source, target));
                }
            }
            context.SubmitChanges();
        }

        public int RemoveDeletedResources(int batchSize)
        {
            using var context = Context();
            // Take caps one call at batchSize rows, so a return below batchSize means no flagged
            // rows were left when the query ran; with batchSize 0 nothing is removed and 0 is
            // returned.
            var deleted = context.Resources.Where(r => r.Deleted).Take(batchSize).ToList();
            context.Resources.DeleteAllOnSubmit(deleted);
            context.SubmitChanges();
            return deleted.Count;
        }

        #endregion

        #region Resource Xml

        // Includes deleted rows by default, unlike GetResource, which passes false; the result is
        // null when no row matches.
        public XElement GetResourceXml(Guid resourceId, bool includeDeleted = true)
        {
            using var context = Context();
            return context.Resources.Where(r => r.ResourceId == resourceId && (includeDeleted || !r.Deleted))
                .Select(r => r.ResourceXml).FirstOrDefault();
        }

        public IEnumerable<XElement> GetChildResourceXml(Guid parentResourceId, bool includeDeleted = true)
        {
            using var context = Context();
            // Direct children only, matched by ParentId; passing Guid.Empty lists the root
            // resources.
            return context.Resources.Where(r => r.ParentId == parentResourceId && (includeDeleted || !r.Deleted))
                .Select(r => r.ResourceXml).ToList();
        }

        public IEnumerable<KeyValuePair<Guid, XElement>> GetResourcesXml(Guid organizationId, params ISearchFilter[] searchFilters)
        {
            // The pairs cover the organization's filtered roots first, then their descendants,
            // each keyed by the id parsed from its own XML, which must therefore hold a valid Guid
            // string.
            var roots = OrganizationRootIds(organizationId);
            var rootXml = ChildXml(Guid.Empty, searchFilters).Where(x => roots.Contains(new Guid(x.ResourceId())));
            return rootXml.Concat(DescendantIds(roots).SelectMany(id => ChildXml(id, searchFilters)))
                .Select(x => new KeyValuePair<Guid, XElement>(new Guid(x.ResourceId()), x)).ToList();
        }

        public IEnumerable<XElement> GetDescendantResourcesXml(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // The ids are walked without filters; the filters apply only inside each child query.
            return DescendantIds(new[] { parentResourceId }).SelectMany(id => ChildXml(id, searchFilters)).ToList();
        }

        private IEnumerable<XElement> ChildXml(Guid parentResourceId, IEnumerable<ISearchFilter> searchFilters)
        {
            return Run(_queries.CreateGetChildResourcesQuery(parentResourceId, searchFilters)).Select(r => r.Xml).ToList();
        }

        // The results are materialized inside the using block because the context is disposed when
        // the method returns.
        private List<ResourceResult> Run(SqlQuery query)
        {
            using var context = Context();
            return context.ExecuteQuery<ResourceResult>(query.Sql, query.ParameterValues.ToArray()).ToList();
        }

        /// <summary>
        /// The given ids and the ids of every resource (not deleted) below them, parents before children.
        /// </summary>
        private List<Guid> DescendantIds(IEnumerable<Guid> parentIds)
        {
            // The starting ids stay in the result even if they are deleted or have no row.
            var all = parentIds.ToList();
            using var context = Context();
            // Breadth-first: each pass asks the database for the live children of the previous
            // level. For P → C → G this takes three queries: [C], then [G], then an empty level
            // that ends the loop.
            for (var level = all.ToList(); level.Any();)
            {
                // Copies the level into a local so the query closure captures this pass's list
                // rather than the variable that is reassigned below.
                var parents = level;
                level = context.Resources.Where(r => parents.Contains(r.ParentId) && !r.Deleted)
                    .Select(r => r.ResourceId).ToList().Where(id => !all.Contains(id)).ToList();
                all.AddRange(level);
            }
            return all;
        }

        private List<Guid> OrganizationRootIds(Guid organizationId)
        {
            // The organization is read through its own context before this one opens; a root must
            // be live, have no parent and carry the organization's root policy id.
            var policyId = GetOrganization(organizationId)?.RootPolicy?.Id;
            using var context = Context();
            return context.Resources.Where(r => r.ParentId == Guid.Empty && !r.Deleted && r.PolicyId == policyId)
                .Select(r => r.ResourceId).ToList();
        }

        #endregion

        #region Organizations

        public Organization GetOrganization(Guid organizationId)
        {
            using var context = Context();
            return Organization.Deserialize(context.Organizations.Where(o => o.OrganizationId == organizationId)
                .Select(o => o.OrganizationXml).FirstOrDefault());
        }

        public Organization GetOrganization(string organizationName)
        {
            using var context = Context();
            // Matched against OrganizationName, which SaveOrganization fills with the
            // default-culture value, so a name in another culture does not match.
            return Organization.Deserialize(context.Organizations.Where(o => o.OrganizationName == organizationName)
                .Select(o => o.OrganizationXml).FirstOrDefault());
        }

        public IEnumerable<Organization> AllOrganizations
        {
            get
            {
                using var context = Context();
                // Every organization row is loaded and then deserialized in memory.
                return context.Organizations.Select(o => o.OrganizationXml).ToList().Select(Organization.Deserialize).ToList();
            }
        }

        // Creating an organization is the same upsert as saving one.
        public void CreateOrganization(Organization organization) => SaveOrganization(organization);

        public void SaveOrganization(Organization organization)
        {
            using var context = Context();
            var row = context.Organizations.FirstOrDefault(o => o.OrganizationId == organization.Id);
            if (row == null)
            {
                row = new StoredOrganization { OrganizationId = organization.Id };
                context.Organizations.InsertOnSubmit(row);
            }
            // The name column is kept in step with the XML on every save so that lookups by name
            // see the current default-culture name.
            row.OrganizationName = organization.Name?.DefaultCultureValue;
            row.OrganizationXml = organization.Serialize();
            context.SubmitChanges();
        }

        public void DeleteOrganization(Organization organization)
        {
            using var context = Context();
            // An id with no row submits nothing; the organization's resources and profiles are not
            // touched.
            context.Organizations.DeleteAllOnSubmit(context.Organizations.Where(o => o.OrganizationId == organization.Id).ToList());
            context.SubmitChanges();
        }

        #endregion

        #region Policy Management

        public Policy GetPolicy(Guid policyId)
        {
            using var context = Context();
            // ToList comes before deserialization so that the XML is turned into a Policy in
            // memory; the result is null when no row matches.
            return context.Policies.Where(p => p.PolicyId == policyId).Select(p => p.PolicyXml).ToList()
                .Select(x => x.Deserialize<Policy>()).FirstOrDefault();
        }

        public IEnumerable<Policy> AllPolicies
        {
            get
            {
                using var context = Context();
                return context.Policies.Select(p => p.PolicyXml).ToList().Select(x => x.Deserialize<Policy>()).ToList();
            }
        }

        public void CreatePolicy(Policy policy) => SavePolicy(policy);

        public void SavePolicy(Policy policy)
        {
            using var context = Context();
            var row = context.Policies.FirstOrDefault(p => p.PolicyId == policy.Id);
            if (row == null)
            {
                row = new StoredPolicy { PolicyId = policy.Id };
                context.Policies.InsertOnSubmit(row);
            }
            row.PolicyXml = XmlSerializationExtensions.Serialize(policy);
            context.SubmitChanges();
        }

        #endregion

        #region Roles

        /// <summary>
        /// The organization's roles, or the global roles when no organization is given.
        /// </summary>
        public IEnumerable<Role> GetRoles(Guid? organizationId)
        {
            using var context = Context();
            // Every role is loaded and deserialized before filtering, because Global and
            // Organization exist only inside the role XML. With no organizationId only global
            // roles are returned; otherwise the result is the non-global roles whose Organization
            // id equals it.
            return context.Roles.Select(r => r.RoleXml).ToList().Select(x => x.Deserialize<Role>())
                .Where(r => organizationId == null ? r.Global : !r.Global && r.Organization.Id == organizationId).ToList();
        }

        public Role GetRole(Guid roleId)
        {
            using var context = Context();
            return context.Roles.Where(r => r.RoleId == roleId).Select(r => r.RoleXml).ToList()
                .Select(x => x.Deserialize<Role>()).FirstOrDefault();
        }

        public void CreateRole(Role role) => SaveRole(role);

        public void SaveRole(Role role)
        {
            using var context = Context();
            var row = context.Roles.FirstOrDefault(r => r.RoleId == role.Id);
            if (row == null)
            {
                row = new StoredRole { RoleId = role.Id };
                context.Roles.InsertOnSubmit(row);
            }
            row.RoleXml = XmlSerializationExtensions.Serialize(role);
            context.SubmitChanges();
        }

        public void DeleteRole(Role role)
        {
            using var context = Context();
            context.Roles.DeleteAllOnSubmit(context.Roles.Where(r => r.RoleId == role.Id).ToList());
            context.SubmitChanges();
        }

        #endregion

        #region Profiles

        public Profile GetProfile(Guid profileId)
        {
            using var context = Context();
            return context.Profiles.Where(p => p.ProfileId == profileId).Select(p => p.ProfileXml).ToList()
                .Select(x => x.Deserialize<Profile>()).FirstOrDefault();
        }

        public Profile GetProfile(SecurityPrincipal securityPrincipal)
        {
            // Loads every profile and compares each one in memory with SecurityPrincipal's ==
            // operator; the result is null when none matches.
            return AllProfiles.FirstOrDefault(p => p.SecurityPrincipal == securityPrincipal);
        }

        public IEnumerable<Profile> AllProfiles
        {
            get
            {
                using var context = Context();
                return context.Profiles.Select(p => p.ProfileXml).ToList().Select(x => x.Deserialize<Profile>()).ToList();
            }
        }

        // Creating a profile is the same upsert as saving one under the given organization.
        public void CreateProfile(Profile profile, Guid organizationId) => SaveProfile(profile, (Guid?)organizationId);

        public void SaveProfile(Profile profile, Guid organizationId) => SaveProfile(profile, (Guid?)organizationId);

        /// <summary>
        /// Keeps the organization the profile was saved under before.
        /// </summary>
        public void SaveProfile(Profile profile) => SaveProfile(profile, null);

        // A null organizationId keeps whatever OrganizationId the row already has, so a new row
        // saved without one has none recorded.
        private void SaveProfile(Profile profile, Guid? organizationId)
        {
            using var context = Context();
            var row = context.Profiles.FirstOrDefault(p => p.ProfileId == profile.Id);
            if (row == null)
            {
                row = new StoredProfile { ProfileId = profile.Id };
                context.Profiles.InsertOnSubmit(row);
            }
            row.OrganizationId = organizationId ?? row.OrganizationId;
            row.ProfileXml = XmlSerializationExtensions.Serialize(profile);
            context.SubmitChanges();
        }

        public void DeleteProfile(Profile profile)
        {
            using var context = Context();
            context.Profiles.DeleteAllOnSubmit(context.Profiles.Where(p => p.ProfileId == profile.Id).ToList());
            context.SubmitChanges();
        }

        [Obsolete("Only for keeping saved organization working before per org authentication is done.")]
        public Organization GetOrganizationForProfile(Profile profile)
        {
            using var context = Context();
            // Null when the profile has no row or no organization was recorded for it.
            var organizationId = context.Profiles.Where(p => p.ProfileId == profile.Id).Select(p => p.OrganizationId).FirstOrDefault();
            return organizationId == null ? null : GetOrganization(organizationId.Value);
        }

        #endregion

        #region Languages

#pragma warning disable CS0618 // dbo.Language is kept for the languages stored before
        // Null when no language row has this locale as its name.
        public Localization.Language GetLanguage(string locale)
        {
            using var context = Context();
            var xml = context.Languages.Where(l => l.LanguageName == locale).Select(l => l.ResourceTextXml).FirstOrDefault();
            return xml == null ? null : Localization.Language.Deserialize(xml);
        }

        public void SaveLanguage(Localization.Language language)
        {
            using var context = Context();
            // Languages are keyed by LanguageName, so saving a language under an existing name
            // overwrites that row's text.
            var row = context.Languages.FirstOrDefault(l => l.LanguageName == language.LanguageName);
            if (row == null)
            {
                row = new Language { LanguageName = language.LanguageName };
                context.Languages.InsertOnSubmit(row);
            }
            row.ResourceTextXml = language.Serialize();
            context.SubmitChanges();
        }
#pragma warning restore CS0618

        public void CreateLanguage(Localization.Language language) => SaveLanguage(language);

        #endregion
    }
}
