using System;
using System.Runtime.CompilerServices;
using System.Web.Caching;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;

namespace Pelvazo.Caching
{
    /// <summary>
    /// Represents the caching dependencies.  This includes:
    /// <ul>
    /// <li>general cache dependency creation methods, <see cref="Create"/></li>
    /// <li>embedded in-memory dependencies <see cref="Database"/> and <see cref="Security"/></li>
    /// </ul>
    /// </summary>
    public static class CacheDependencies
    {
        /// <summary>
        /// Declared but not read anywhere in this class; no member here takes this lock.
        /// </summary>
        private static readonly object mutex = new object();

        /// <summary>
        /// An dependency defined by a particular database having been updated.
        /// </summary>
        public static readonly string DatabaseKey = _uniqueKey + "Database";
        
        /// <summary>
        /// An dependency defined by the permissions defined in a security having been updated.
        /// </summary>
        public static readonly string SecurityKey = _uniqueKey + "Security";

        /// <summary>
        /// An dependency defined by a particular license having been updated.
        /// </summary>
        public static readonly string LicenseKey = _uniqueKey + "License";

        /// <summary>
        /// An dependency defined by the active directory having been updated.
        /// </summary>
        public static readonly string ActiveDirectoryKey = _uniqueKey + "ActiveDirectory";
        
        /// <summary>
        /// An dependency defined by the active directory search having been updated.
        /// </summary>
        public static readonly string ActiveDirectorySearchKey = _uniqueKey + "ActiveDirectorySearch";

        /// <summary>
        /// An dependency defined by a particular resource having been updated.
        /// </summary>
        public static readonly string ResourceKey = _uniqueKey + "Resource";

        /// <summary>
        /// An dependency defined by a language having been updated.
        /// </summary>
        public static readonly string LanguageKey = _uniqueKey + "Language";

        /// <summary>
        /// An dependency defined by tha cached user id which have been added / updated
        /// </summary>
        public static readonly string UserCacheKey = _uniqueKey + "UserCache";
        /// <summary>
        /// An dependency defined by the the user profile page
        /// </summary>
        public static readonly string UserProfileKey = _uniqueKey + "UserProfile";

        /// <summary>
        /// An dependency defined by the cube having been updated.
        /// </summary>
        public static readonly string CubeKey = _uniqueKey + "Cube";

        /// <summary>
        /// An dependency defined by a cube having been processed.
        /// </summary>
        public static string CubeProcessedKey(string server, string database)
        {
            // Key is scoped per server and database, so processing one cube database only clears
            // entries for that pair. Example: server "srv1", database "Sales" gives
            // "CubeProcessedDependency_S:srv1;D:Sales".
            return "CubeProcessedDependency_S:" + server + ";D:" + database;
        }

        /// <summary>
        /// Builds the per server and database key for schema changes. It has no unique prefix, so
        /// it must stay distinct from any custom key passed in elsewhere.
        /// </summary>
        public static string CubeDatabaseSchemaUpdatedKey(string server, string database)
        {
            return "DatabaseSchemaUpdatedDependency_S:" + server + ";D:" + database;
        }

        /// <summary>
        /// An dependency defined by the application database having been updated.
        /// </summary>
        public static PelvazoCacheDependency Database
        {
            get { return Create(DatabaseKey); }
        }

        /// <summary>
        /// An dependency defined by the application database security having been updated.
        /// </summary>
        public static PelvazoCacheDependency Security
        {
            get { return Create(SecurityKey); }
        }

        /// <summary>
        /// An dependency defined by the application database license having been updated.
        /// </summary>
        public static PelvazoCacheDependency License
        {
            get { return Create(LicenseKey); }
        }

        /// <summary>
        /// An dependency defined by the AD logins and users having been updated.
        /// </summary>
        public static PelvazoCacheDependency DirectoryAccess
        {
            get { return Create(ActiveDirectoryKey); }
        }

        /// <summary>
        /// An dependency defined by the AD search box having been updated.
        /// </summary>
        public static PelvazoCacheDependency DirectoryAccessSearch
        {
            get { return Create(ActiveDirectorySearchKey); }
        }


        /// <summary>
        /// An dependency defined by the application database resource having been updated.
        /// </summary>
        public static PelvazoCacheDependency Resource
        {
            // Resource entries also clear on any database or security change, because any of the
            // three keys invalidates them.
            get { return Create(ResourceKey, DatabaseKey, SecurityKey); }
        }

        /// <summary>
        /// An dependency defined by the application database language having been updated.
        /// </summary>
        public static PelvazoCacheDependency Language
        {
            // Language entries also clear whenever the database key is invalidated.
            get { return Create(LanguageKey, DatabaseKey); }
        }

        /// <summary>
        /// An dependency defined by the cache cleared fro user ids having been added / remove.
        /// </summary>
        public static PelvazoCacheDependency UserCache
        {
            get { return Create(UserCacheKey); }
        }

        /// <summary>
        /// An dependency defined by the user profile having been updated.
        /// </summary>
        public static PelvazoCacheDependency UserProfile
        {
            get { return Create(UserProfileKey); }
        }

        /// <summary>
        /// An dependency defined by the application cube having been updated.
        /// </summary>
        public static PelvazoCacheDependency Cube
        {
            get { return Create(CubeKey); }
        }

        /// <summary>
        /// An dependency defined by the application cube having been processed.
        /// </summary>
        public static PelvazoCacheDependency CubeProcessed(ICubeConnectionInfo cubeConnectionInfo)
        {
            // Invalidating the global cube key, this database's processed key, or its
            // schema-updated key clears the entry. A schema update therefore also clears
            // processed-cube caches for the same database.
            return Create(
                CubeKey,
                CubeProcessedKey(cubeConnectionInfo.Server, cubeConnectionInfo.DatabaseName),
                CubeDatabaseSchemaUpdatedKey(cubeConnectionInfo.Server, cubeConnectionInfo.DatabaseName));
        }

        /// <summary>
        /// Cleared by the global cube key or by a schema update for this server and database, but
        /// not by a processed key.
        /// </summary>
        public static PelvazoCacheDependency CubeDatabaseSchemaUpdated(IDatabaseConnectionInfo databaseConnectionInfo)
        {
            return Create(
                CubeKey,
                CubeDatabaseSchemaUpdatedKey(databaseConnectionInfo.Server, databaseConnectionInfo.DatabaseName));
        }

        /// <summary>
        /// An dependency defined by manual application actions having been executed.
        /// </summary>
        public static PelvazoCacheDependency Manual
        {
            get { return Create(ManualKey); }
        }

        /// <summary>
        /// A dependency defined by theme changes.
        /// </summary>
        public static PelvazoCacheDependency Theme
        {
            // Theme entries also clear on security changes.
            get { return Create(ThemeKey, SecurityKey); }
        }

        /// <summary>
        /// An dependency defined by background task changes.
        /// </summary>
        public static PelvazoCacheDependency BackgroundTasks
        {
            get { return Create(BackgroundTasksKey); }
        }

        /// <summary>
        /// An dependency specific to the unique request.  This allows caches to stay valid across a single request.
        /// </summary>
        public static PelvazoCacheDependency Request(string requestKey)
        {
            // The request key is used as given, without the unique prefix. Callers must supply a
            // value that cannot collide with other keys.
            return Create(requestKey);
        }

        /// <summary>
        /// A dependency defined by external service changes.
        /// </summary>
        public static PelvazoCacheDependency ExternalServices
        {
            get { return Create(ExternalServicesKey); }
        }

        /// <summary>
        /// Allows for one off caches to be created and cleared independently.
        /// </summary>
        public static PelvazoCacheDependency GetCustomDependency(string key)
        {
            // Like Request, the key is not prefixed, so callers own its uniqueness.
            return Create(key);
        }

        /// <summary>
        /// A dependency defined by ResourceType changes that also takes into account resource and database changes.
        /// </summary>
        public static PelvazoCacheDependency ResourceType(string resourceTypeName)
        {
            // Any of database, resource, or this type's key invalidates the entry. Each resource
            // type name gets its own key.
            return Create(DatabaseKey, ResourceKey, ResourceTypeKey(resourceTypeName));
        }

        /// <summary>
        /// An dependency defined by the resource type having been updated.
        /// </summary>
        public static string ResourceTypeKey(string resourceTypeName)
        {
            return "ResourceTypeDependency_" + resourceTypeName;
        }

        /// <summary>
        /// A dependency defined by a particular policy having been updated.
        /// </summary>
        public static PelvazoCacheDependency Policy(Guid policyId)
        {
            return Create(PolicyKey(policyId));
        }

        /// <summary>
        /// A policy dependency key for a specific policy
        /// </summary>
        public static string PolicyKey(Guid policyId)
        {
            // The Guid is formatted in its default "D" form, so the same policy always maps to the
            // same key.
            return string.Format("PolicyDependency_{0}", policyId);
        }

        /// <summary>
        /// Every dependency is just a list of keys; invalidating any one of them clears the cached
        /// item.
        /// </summary>
        private static PelvazoCacheDependency Create(params string[] categories)
        {
            return new PelvazoCacheDependency(categories);
        }

        /// <summary>
        /// Static readonly keys above this declaration still see the value, because a const is
        /// inlined at compile time rather than initialised in textual order. Changing it to a
        /// static readonly field would leave the earlier keys built from null.
        /// </summary>
        private const string _uniqueKey = "9460B67C-F014-4f22-9E93-298136F4AAEF";

        /// <summary>
        /// An dependency defined by manual application actions having been executed.
        /// </summary>
        public static readonly string ManualKey = _uniqueKey + "Manual";

        /// <summary>
        /// An dependency defined by theme changes.
        /// </summary>
        public static readonly string ThemeKey = _uniqueKey + "Theme";


        /// <summary>
        /// An dependency defined by background task changes.
        /// </summary>
        public static readonly string BackgroundTasksKey = _uniqueKey + "BackgroundTasks";

        /// <summary>
        /// A dependency defined by external services changes.
        /// </summary>
        public static readonly string ExternalServicesKey = _uniqueKey + "ExternalServices";

        /// <summary>
        /// A dependency defined by online content (e.g. message center) changes.
        /// </summary>
        public static readonly string OnlineContentKey = _uniqueKey + "OnlineContent";
    }
}
