/*
 * Lets a system administrator upgrade the database, also before startup has finished. UpgradeInfo
 * reports the server, database, current and target versions, whether a backup is possible and
 * whether the product-usage question is still open. UpgradeDatabase then optionally backs up,
 * records the product-usage answer once, and runs application initialization. Backup failures from
 * Windows logon or SQL permissions are turned into the three localized exceptions declared after
 * the controller.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Web.Mvc;
using System.Web.SessionState;
using GarmeFen.Core;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using GarmeFen.Portal.Models.Admin;
using GarmeFen.Portal.Scripts;
using Pelvazo.Attributes;
using Pelvazo.Exceptions;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Controllers
{
    /// <summary>
    /// Provides the support for upgrading databases. Can be called before startup is complete.
    /// </summary>
    [PelvazoRoute(
        AllowPreStartup = true,
        AllowAnonymous = true)]
    [SessionState(SessionStateBehavior.Disabled)]
    [TypeScriptService]
    public class UpgradeController : Controller
    {
        private readonly IDatabaseConfigurationStore databaseConfigStore;
        private readonly DatabaseProductVersion databaseProductVersion;
        private readonly IFormattedApplicationInformation applicationInformation;
        private readonly IDatabaseBackup databaseBackup;
        private readonly IApplicationInitializer applicationInitializer;
        private readonly IUpgradeClientObjectScripts upgradeClientObjectScripts;
        private readonly ConfirmedSettings confirmedSettings;
        private readonly ReportProductUsage reportProductUsage;
        private readonly ISystemSettingsStore systemSettings;

        public UpgradeController(
            IDatabaseConfigurationStore databaseConfigStore,
            DatabaseProductVersion databaseProductVersion,
            IFormattedApplicationInformation applicationInformation,
            IDatabaseBackup databaseBackup,
            IApplicationInitializer applicationInitializer,
            IUpgradeClientObjectScripts upgradeClientObjectScripts,
            ConfirmedSettings confirmedSettings,
            ReportProductUsage reportProductUsage,
            ISystemSettingsStore systemSettings)
        {
            this.databaseConfigStore = databaseConfigStore;
            this.databaseProductVersion = databaseProductVersion;
            this.applicationInformation = applicationInformation;
            this.databaseBackup = databaseBackup;
            this.applicationInitializer = applicationInitializer;
            this.upgradeClientObjectScripts = upgradeClientObjectScripts;
            this.confirmedSettings = confirmedSettings;
            this.reportProductUsage = reportProductUsage;
            this.systemSettings = systemSettings;
        }

        /// <summary>
        /// Gets information about upgrading.
        /// </summary>
        [SystemAdministratorsOnly]
        public JsonNetResult<UpgradeInformation> UpgradeInfo()
            => JsonNetResult.CreateForTypeScript(GetUpgradeInformation());

        /// <summary>
        /// Gets scripts for upgrading.
        /// </summary>
        [CacheForever("hash")]
        public JavaScriptResult ClientObjects()
            => new CombinedScriptResult(this.upgradeClientObjectScripts.OrderedScripts);

        /// <summary>
        /// PromptForReportProductUsage is evaluated at call time, so once UpgradeDatabase has
        /// stored the key in the confirmed list, a later call reports false.
        /// </summary>
        private UpgradeInformation GetUpgradeInformation()
            => new UpgradeInformation
            {
                Server = this.databaseConfigStore.DatabaseConfiguration.Server,
                DatabaseName = this.databaseConfigStore.DatabaseConfiguration.Database,
                DatabaseVersion = this.databaseProductVersion,
                UpgradeVersion = this.applicationInformation.BuildVersionNumber,
                CanBackup = this.databaseBackup.CanBackup(),
                PromptForReportProductUsage = this.PromptForReportProductUsage
            };
        
        /// <summary>
        /// Upgrades the database.
        /// </summary>
        /// <param name="config">The configuration to use when upgrading.</param>
        /// <exception cref="InvalidImpersonationCredentialsException"></exception>
        /// <exception cref="ImpersonationUserNotAllowedToBackUpException"></exception>
        /// <exception cref="DatabaseConfigUserNotAllowedToBackUpException"></exception>
        [SystemAdministratorsOnly]
        public void UpgradeDatabase(UpgradeConfiguration config)
        {
            // The backup runs first, so a failed backup throws before any setting changes or
            // initialization starts.
            if (config.Backup)
            {
                BackupDatabase(config);
            }

            // The answer is stored only while the key is missing from the confirmed list. Both
            // writes happen in one ChangeSettings call, and appending the key is what makes later
            // calls skip this block and stop prompting.
            if (this.PromptForReportProductUsage)
            {
                this.systemSettings.ChangeSettings(
                    w =>
                    {
                        w.Set(this.reportProductUsage, config.ReportProductUsage);
                        w.Set(
                            this.confirmedSettings,
                            this.confirmedSettings.Value
                                .Append(ReportProductUsage.ReportProductUsageKey)
                                .ToList());
                    });
            }

            // Runs last, after backup and settings, with initializing set to true.
            this.applicationInitializer.InitializeIfRequired(initializing: true);
        }

        private bool PromptForReportProductUsage
            => !this.confirmedSettings.Value.Contains(ReportProductUsage.ReportProductUsageKey);

        /// <summary>
        /// When Impersonate is set, DomainUserName and Password must be present; the ! operators
        /// only silence null warnings and do not check anything. Without impersonation the
        /// parameterless BackupDatabase overload is used.
        /// </summary>
        private void BackupDatabase(UpgradeConfiguration config)
        {
            try
            {
                if (config.ElevatedCredentials.Impersonate)
                {
                    this.databaseBackup.BackupDatabase(
                        config.ElevatedCredentials.DomainUserName!,
                        config.ElevatedCredentials.Password!);
                }
                else
                {
                    this.databaseBackup.BackupDatabase();
                }
            }
            catch (Win32Exception ex)
            {
                // Native error 1326 becomes InvalidImpersonationCredentialsException. Any other
                // Win32 error is rethrown with throw, keeping its original stack trace.
                if (ex.NativeErrorCode == 1326)
                {
                    throw new InvalidImpersonationCredentialsException();
                }

                throw;
            }
            catch (SqlException ex) when (ex.Number == 262)
            {
                if (config.ElevatedCredentials.Impersonate)
                {
                    throw new ImpersonationUserNotAllowedToBackUpException();
                }

                throw new DatabaseConfigUserNotAllowedToBackUpException();
            }
        }
    }

    /// <summary>
    /// Each of the three exceptions passes a fixed English message and the same InitializationText
    /// entry twice to LocalizedException.
    /// </summary>
    public class InvalidImpersonationCredentialsException : LocalizedException
    {
        public InvalidImpersonationCredentialsException() : base(
            "Invalid impersonation credentials",
            InitializationText.Validation_InvalidImpersonationCredentials,
            InitializationText.Validation_InvalidImpersonationCredentials)
        {
        }
    }

    public class DatabaseConfigUserNotAllowedToBackUpException : LocalizedException
    {
        public DatabaseConfigUserNotAllowedToBackUpException() : base(
            "Database config user doesn't have permission to backup",
            InitializationText.Validation_DatabaseConfigUserHasNoBackupPermission,
            InitializationText.Validation_DatabaseConfigUserHasNoBackupPermission)
        {
        }
    }

    public class ImpersonationUserNotAllowedToBackUpException : LocalizedException
    {
        public ImpersonationUserNotAllowedToBackUpException() : base(
            "Impersonation user doesn't have permission to backup",
            InitializationText.Validation_ImpersonationUserHasNoBackupPermission,
            InitializationText.Validation_ImpersonationUserHasNoBackupPermission)
        {
        }
    }
}
