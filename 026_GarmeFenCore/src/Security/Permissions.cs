/*
 * Models a set of permission action names of the form "EnumTypeName.MemberName", plus an
 * AllowAllSystem flag that grants every action. Instances are built from strings, enum values or
 * permission action infos found in the loaded assemblies, and are combined with Union,
 * Intersection and Except, which always return new instances. Static members derive named sets:
 * Core, resource-level and license-required permissions, and a cached AuthorizedPermissions set
 * built from the current license. Reflection over the action enums reads licensed-feature,
 * deprecated, implicit and requires-permission attributes to map actions to features and
 * dependencies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using Pelvazo.Caching;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Text;
using Pelvazo.Utilities;


namespace GarmeFen.Core.Security
{
    [Serializable]
    public class Permissions
    {
        /// <summary>
        /// Separates actions in PermissionsString, the form used for XML serialization and for the
        /// hash code.
        /// </summary>
        private const char ActionDelimiter = ';';
        /// <summary>
        /// Holds trimmed, unique action names in insertion order; Add and Remove keep that rule.
        /// </summary>
        private readonly List<string> _actions = new List<string>();
        /// <summary>
        /// Shared cache key under which AuthorizedPermissions stores its computed set.
        /// </summary>
        public const string AuthorizedPermissionsKey = "AuthorizedPermissions";

        public Permissions()
        {
        }

        [XmlAttribute]
        public bool AllowAllSystem { get; set; }

        [XmlAttribute]
        public string PermissionsString
        {
            // Joins the actions in insertion order, for example "A.X;B.Y"; AllowAllSystem is not
            // part of this string and is serialized by its own attribute.
            get { return Actions.Join(ActionDelimiter.ToString()); }
            set
            {
                // Setting adds to any actions already held rather than replacing them, and empty
                // segments from doubled or trailing delimiters are skipped.
                foreach (string perm in value.Split(ActionDelimiter))
                {
                    if (!string.IsNullOrEmpty(perm))
                    {
                        Add(perm);
                    }
                }
            }
        }

        public Permissions(IEnumerable<string> actions)
        {
            Add(actions);
        }

        public Permissions(IEnumerable<Enum> actionEnums)
        {
            // Each enum value becomes its type name plus member name, for example
            // ResourcePermissionAction.View becomes "ResourcePermissionAction.View".
            Add(actionEnums.Select(GetActionName));
        }

        public override string ToString()
        {
            // An all-system set reports "All" even if it also holds explicit actions.
            if (AllowAllSystem)
            {
                return "All";
            }
            return Actions.Join(", ");
        }

        public static Permissions All
        {
            // A fresh instance on every read, so callers can change it without affecting others.
            get { return new Permissions {AllowAllSystem = true}; }
        }

        public static Permissions Core
        {
            // Every action of every discovered action enum, minus those whose field or enum
            // carries a licensed-feature attribute.
            get { return new Permissions(AllAvailablePermissionActionInfos).Except(LicenseRequiredPermissions()); }
        }

        public static Permissions None
        {
            get { return new Permissions(); }
        }

        public static Permissions ResourceLevelPermissions
        {
            get
            {
                // Keeps only action infos whose exact runtime type is none of the five global,
                // tenant, organization, resource design or partner info types.
                return new Permissions(AllAvailablePermissionActionInfos.Where(NotGlobalOrOrganizationPermissionActionInfo));
            }
        }

        public static IEnumerable<IPermissionActionInfo> AllAvailablePermissionActionInfos
        {
            // Rescans the current assembly provider on every read, so callers iterating several
            // times repeat the discovery.
            get { return new AssemblyPermissionsProvider(PelvazoAssemblyProvider.Current).PermissionTypes; }
        }

        public Permissions(IEnumerable<IPermissionActionInfo> permissionActionInfos)
            : this(GetPermissionsActions(permissionActionInfos))
        {
        }

        private static IEnumerable<string> GetPermissionsActions(IEnumerable<IPermissionActionInfo> permissionActionInfos)
        {
            // Expands each info's action enum into one name per member, so an enum with members X
            // and Y named E yields "E.X" and "E.Y".
            return permissionActionInfos
                .Select(p => p.ActionsEnum)
                .SelectMany(type => Enum.GetNames(type).Select(p => type.Name + "." + p));
        }

        public static Permissions AuthorizedPermissions
        {
            // Builds the set when the cache holds nothing: the four unlicensed actions, plus Core
            // and license-extracted actions when licensed or in grace. Only the licensed result is
            // cached, with a dependency on the license, so while unlicensed each read rebuilds the
            // small set and the final fallback returns it.
            get
            {
                Permissions licensePermissions = null;
                if (CacheProvider.Shared[AuthorizedPermissionsKey] == null)
                {
                    
                    licensePermissions = UnlicensedRequiredPermissions();

                    if (IsLicensedOrInGrace())
                    {
                        licensePermissions = licensePermissions.Union(Core).Union(LicenseExtractedPermissions());
                        // With this feature licensed, design, packaging, publishing, reporting,
                        // import/export and solution licensing actions are removed even if other
                        // steps granted them.
                        if (LicensedFeaturesProvider.Instance.IsLicensed("Feature.RestrictedResourceManagement"))
                        {
                            licensePermissions = licensePermissions.Except(new Permissions(new Enum[] { ResourceDesignPermissionAction.Configuration, ResourceDesignPermissionAction.Package, ResourceDesignPermissionAction.Publish, ResourceDesignPermissionAction.Report, OrganizationPermissionAction.ImportExport, OrganizationPermissionAction.LicenseSolution }));                            
                        }
                        CacheProvider.Shared.Insert(AuthorizedPermissionsKey,licensePermissions, CacheDependencies.License);
                    }
                }
                return CacheProvider.Shared[AuthorizedPermissionsKey] as Permissions ?? licensePermissions;
            }
        }

        private static bool IsLicensedOrInGrace()
        {
            return CurrentLicenseEvaluator.Instance.IsLicensed() || CurrentLicenseEvaluator.Instance.IsInGrace();
        }

        public static Permissions LicenseExtractedPermissions()
        {
            // Collects every action whose mapped feature name matches one of the licensed
            // features, ignoring case.
            var p = new Permissions(LicensedFeaturesProvider.Instance.LicensedFeatures.SelectMany(PermittedActions));

            // Solution licensing is granted by the solutions licensing provider rather than by a
            // feature mapping.
            if (StaticSolutionsLicensingProvider.Current.CanPublishSolutions())
            {
                p.Add(OrganizationPermissionAction.LicenseSolution);
            }

            return p;
        }

        private static IEnumerable<string> PermittedActions(string feature)
        {
            // Rebuilds the full action-to-feature map on each call, once per licensed feature.
            return AllPermissionsToLicensedFeatureMapping().Where(pair => pair.Value.Equals(feature, StringComparison.OrdinalIgnoreCase)).Select(pair => pair.Key);
        }

        public static Permissions UnlicensedRequiredPermissions()
        {
            // Security, license and site settings management stay available without a license so a
            // license can still be installed and access configured.
            var unlicensed = new Permissions();
            unlicensed.Add(TenantPermissionAction.ManageLicenses);
            unlicensed.Add(GlobalPermissionAction.ManageSecurity);
            unlicensed.Add(GlobalPermissionAction.ConfigureSiteSettings);
            unlicensed.Add(OrganizationPermissionAction.ManageSecurity);
            return unlicensed;
        }

        /// <summary>
        /// Maps every license-bound action name to its required feature name across all discovered
        /// action enums.
        /// </summary>
        static IDictionary<string, string> AllPermissionsToLicensedFeatureMapping() { return AllAvailablePermissionActionInfos.SelectMany(PermissionsToLicensedFeatureMapping).ToDictionary(); }

        static IDictionary<string, string> PermissionsToLicensedFeatureMapping(IPermissionActionInfo info)
        {
            // Only public static fields, that is the enum members, are considered, and only those
            // with a licensed-feature attribute on the member or on its enum type.
            return info.ActionsEnum.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => LicensedFeatureAttribute(field) != null)
                .ToDictionary(GetActionName, RequiredLicensedFeatureName);
        }

        public static Permissions LicenseRequiredPermissions() { return new Permissions(AllPermissionsToLicensedFeatureMapping().Keys); }

        public static IEnumerable<string> RequiredLicensedFeatures(Permissions permissions)
        {
            IDictionary<string, string> licenseRequiredPermissionsInfo = AllPermissionsToLicensedFeatureMapping();
            // Looks up each held action's feature; the NotNull step drops actions that yield no
            // feature.
            return permissions.Actions.Select(action => licenseRequiredPermissionsInfo.Get(action)).NotNull();
        }

        public static IEnumerable<string> RequiredLicensedFeatures(Enum featureEnum)
        {
            // Resolves the enum value to its member field, so the field's attribute or the enum's
            // attribute decides; Maybe wraps the single result.
            return RequiredLicensedFeatureName(featureEnum.GetType().GetField(featureEnum.ToString(), BindingFlags.Public | BindingFlags.Static)).Maybe();
        }

        static string GetActionName(FieldInfo field) { return GetActionName(field.FieldType, field.Name); }
        static string RequiredLicensedFeatureName(FieldInfo field)
        {
            // Uses the attribute's Feature when set, otherwise the action's own name, so a bare
            // attribute makes the action a feature of its own.
            return LicensedFeatureAttribute(field).Safe(attribute => attribute.Feature ?? GetActionName(field.FieldType, field.Name));
        }

        static LicensedFeatureAttribute LicensedFeatureAttribute(FieldInfo field)
        {
            // The member's own attribute takes precedence over one declared on the enum type.
            return field.GetCustomAttributes().OfType<LicensedFeatureAttribute>().FirstOrDefault()
                   ?? field.FieldType.GetCustomAttributes().OfType<LicensedFeatureAttribute>().FirstOrDefault();
        }

        /// <summary>
        /// Returns the live list, so changes made through it bypass the trimming and duplicate
        /// checks of Add.
        /// </summary>
        public ICollection<string> Actions
        {
            get { return _actions; }
        }

        public Permissions Union(Permissions permissions)
        {
            return Union(this, permissions);
        }

        public static Permissions Union(Permissions one, Permissions two)
        {
            // Action lists merge without duplicates, and the result grants all when either input
            // does.
            return new Permissions(one.Actions.Union(two.Actions))
                       {
                           AllowAllSystem = two.AllowAllSystem || one.AllowAllSystem
                       };
        }

        public Permissions Intersection(Permissions permissions)
        {
            // Starts from shared actions; when exactly one side grants all, the other side's
            // explicit actions are all kept, since everything is within the all-granting side.
            // Example: {A,B} with All gives {A,B} and AllowAllSystem false.
            var p = new Permissions(Actions.Intersect(permissions.Actions))
                        {AllowAllSystem = permissions.AllowAllSystem && AllowAllSystem};
            if (permissions.AllowAllSystem && !AllowAllSystem)
            {
                p.Add(Actions);
            }
            else if (!permissions.AllowAllSystem && AllowAllSystem)
            {
                p.Add(permissions.Actions);
            }
            return p;
        }

        public Permissions Except(Permissions permissions)
        {
            // Removes the other set's actions but keeps this set's AllowAllSystem.
            var p = new Permissions(Actions.Except(permissions.Actions));

            if (AllowAllSystem)
            {
                p.AllowAllSystem = true;
            }

            // Subtracting an all-granting set leaves no explicit actions, though the flag copied
            // from this set still stands.
            if (permissions.AllowAllSystem)
            {
                p.Actions.Clear();
            }
            return p;
        }

        public static string GetActionName(Enum action)
        {
            return GetActionName(action.GetType(), action.ToString());
        }

        public static string GetActionName(Type actionType, string actionName)
        {
            return actionType.Name
                   + '.'
                   + actionName;
        }

        public static Enum PermissionActionToEnum(string permissionAction, Type enumType)
        {
            // Takes the text after the first dot, so "ResourcePermissionAction.View" gives "View";
            // the type prefix is not checked against enumType, and a name without a dot throws.
            string actionName = permissionAction.Split(".")[1];
            // Unknown member names give null instead of an exception from Enum.Parse.
            if(!Enum.IsDefined(enumType, actionName))
            {
                return null;
            }
            return (Enum)Enum.Parse(enumType, actionName);
        }

        public bool CanPerform(Enum action)
        {
            return CanPerform(GetActionName(action));
        }

        public bool CanPerform(string action)
        {
            // Matching is exact and case-sensitive against the trimmed stored names.
            return AllowAllSystem || _actions.Contains(action);
        }

        public void Add(IEnumerable<string> actions)
        {
            actions.ForEach(Add);
        }

        public void Add(Enum action)
        {
            Add(GetActionName(action));
        }

        public void Remove(Enum action)
        {
            Remove(GetActionName(action));
        }

        public void Add(string action)
        {
            // Trimming keeps names read from "A.X; B.Y" equal to those built from enums.
            action = action.Trim();
            if (!_actions.Contains(action))
            {
                _actions.Add(action);
            }
        }

        public void Remove(string action)
        {
            action = action.Trim();
            if (_actions.Contains(action))
            {
                _actions.Remove(action);
            }
        }

        public override bool Equals(object obj)
        {
            return AreEqual(this, obj as Permissions);
        }

        public override int GetHashCode()
        {
            // Depends on the serialized order of actions as well as on the flag.
            return string.Format("{0};{1}", AllowAllSystem, PermissionsString).GetHashCode();
        }

        public static bool operator ==(Permissions a, Permissions b)
        {
            return AreEqual(a, b);
        }

        public static bool operator !=(Permissions a, Permissions b)
        {
            return !AreEqual(a, b);
        }

        public static bool AreEqual(Permissions a, Permissions b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            // Two all-granting sets are equal whatever explicit actions they hold.
            if (a.AllowAllSystem && b.AllowAllSystem)
            {
                return true;
            }
            // With no duplicates, equal counts and a full-size intersection mean the same actions
            // in any order: {A,B} and {B,A} intersect to two actions, so they are equal.
            Permissions intersect = a.Intersection(b);
            return a.AllowAllSystem == b.AllowAllSystem
                   && a.Actions.Count == b.Actions.Count
                   && a.Actions.Count == intersect.Actions.Count;
        }

        public Permissions Clone()
        {
            // Union with an empty set yields a new instance with the same actions and flag.
            return this.Union(new Permissions());
        }

        private static bool NotGlobalOrOrganizationPermissionActionInfo(IPermissionActionInfo actionInfo)
        {
            return actionInfo.GetType() != typeof(GlobalPermissionActionInfo)
                && actionInfo.GetType() != typeof(TenantPermissionActionInfo)
                && actionInfo.GetType() != typeof(OrganizationPermissionActionInfo)
                && actionInfo.GetType() != typeof(ResourceDesignPermissionActionInfo)
                && actionInfo.GetType() != typeof(PartnerPermissionActionInfo);
        }

        /// <summary>
        /// Enum values for system resource actions, available to other code in this assembly.
        /// </summary>
        internal static readonly IEnumerable<Enum> SystemResourceActions = new Enum[] { OrganizationPermissionAction.Distribute, ResourcePermissionAction.View, ResourceDesignPermissionAction.Configuration, ResourceDesignPermissionAction.DataModel, ResourceDesignPermissionAction.Package, ResourceDesignPermissionAction.Publish, ResourceDesignPermissionAction.Report };

        public bool RequiresSystemContent()
        {
            var systemOnlyPerm = new Permissions();
            systemOnlyPerm.Add(ResourceDesignPermissionAction.Configuration);
            systemOnlyPerm.Add(ResourceDesignPermissionAction.DataModel);
            systemOnlyPerm.Add(ResourceDesignPermissionAction.Publish);
            systemOnlyPerm.Add(ResourceDesignPermissionAction.Report);

            // True when this set holds any of the four design actions, or grants all, since
            // intersecting with an all-granting set keeps those four.
            return Intersection(systemOnlyPerm).Actions.Any();
        }

        public bool HasOrgManageSecurityPermission()
        {
            var permission = new Permissions();
            permission.Add(OrganizationPermissionAction.ManageSecurity);
            // Also true for an all-granting set, because the intersection then keeps the single
            // requested action.
            return Intersection(permission).Actions.Count > 0;
        }

        public static IEnumerable<Enum> GetAuthorizedExplicitActionEnums(IPermissionActionInfo actionInfo)
        {
            return GetAuthorizedExplicitActionEnums(actionInfo.ActionsEnum);
        }

        public static IEnumerable<Enum> GetAuthorizedExplicitActionEnums(Type permissionActionsType)
        {
            // Reads each enum member's value and keeps those neither deprecated nor implicit that
            // the current authorized set allows, which evaluates AuthorizedPermissions for every
            // member.
            return (from actionInfo in permissionActionsType.GetFields(BindingFlags.Public | BindingFlags.Static)
                   where !IsDeprecated(actionInfo) && !IsImplicit(actionInfo) && AuthorizedPermissions.CanPerform((Enum)actionInfo.GetValue(permissionActionsType))
                   select actionInfo.GetValue(permissionActionsType)).Cast<Enum>();
        }

        private static bool IsDeprecated(FieldInfo action)
        {
            return action.GetCustomAttribute<DeprecatedPermissionActionAttribute>() != null;
        }

        private static bool IsImplicit(FieldInfo action)
        {
            // Passing false looks for the attribute only on the field itself, not inherited.
            return action.HasCustomAttribute<ImplicitPermissionActionAttribute>(false);
        }

        public static IEnumerable<Enum> GetDependentPermissionActions(Enum permissionAction)
        {
            Type enumType = permissionAction.GetType();
            // Finds members of the same enum whose requires-permission attribute names the given
            // action, that is the actions depending on it.
            return (from field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static)
                   let attr = field.GetCustomAttribute<RequiresPermissionAttribute>()
                   where attr != null && attr.PermisionActionName == GetActionName(permissionAction)
                   select field.GetValue(enumType)).Cast<Enum>();
        }

        public static Enum GetRequiredPermission(Enum field)
        {
            // A value with no matching member, such as a combined flag value, yields a null field
            // and so a null result.
            var attribute = field.GetType()
                                 .GetField(field.ToString(), BindingFlags.Public | BindingFlags.Static)
                                 ?.GetCustomAttribute<RequiresPermissionAttribute>();
            return attribute == null ? null : PermissionActionToEnum(attribute.PermisionActionName, attribute.PermissionEnumType);
        }
    }
}
