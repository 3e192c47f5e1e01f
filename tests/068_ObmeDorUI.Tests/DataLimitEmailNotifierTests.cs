/*
 * Checks the repeated task that e-mails data limit warnings, built the way the application builds
 * it. The Autofac container scans the UI assembly for attributed classes and resolves
 * DataLimitEmailNotifier through its IRepeatedTask registration. The registered instances give it
 * the licence, the published models, organisations, policies, users, settings, the clock and the
 * background runner. Feature switch overrides and the e-mail address service are static, so the
 * constructor sets them and Dispose clears them. The run decides who is warned from roles and
 * model ownership, and hands each e-mail to the runner, where the test collects it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.AttributeExtensions;
using Autofac.Core;
using GarmeFen.Core;
using GarmeFen.Core.Email;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing.LicenseProvider;
using Moq;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.DataLimits;
using ObmeDor.UI.Resources;
using ObmeDor.Warehouse.AzureSql;
using Pelvazo.FeatureSwitching;
using Pelvazo.Threading;
using Pelvazo.Time;
using Serilog.Core;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class DataLimitEmailNotifierTests : IDisposable
    {
        /// <summary>
        /// Gb is 1024 * 1024 = 1,048,576, so 12 * Gb below is 12,582,912 in LastKnownSize's own
        /// unit.
        /// </summary>
        private const long Gb = 1024 * 1024;

        /// <summary>
        /// Both switches must be on: EnforceDataLimits turns the limit check on, and
        /// EmailDataLimitNotifications turns on the e-mails.
        /// </summary>
        public DataLimitEmailNotifierTests()
        {
            FeatureSwitchOverrides.SetOverrideProvider(Mock.Of<IFeatureSwitchOverrideProvider>(p =>
                p.GetOverride(CoreSwitch.EnforceDataLimits.Key) == true &&
                p.GetOverride(ModellerSwitch.EmailDataLimitNotifications.Key) == true));
            // A resource's constructor reads only its type's schema version.
            ResourceTypeInfoManager.Instance = Mock.Of<IResourceTypeInfoManager>(m => m.GetTypeInfo(It.IsAny<Type>()) == new NullResourceTypeInfo());
            // Application_Start sets the address service; with no profile a user's own address is used.
            EmailAddressService.Instance = new ProfileEmailAddressService(Mock.Of<ISecurityPrincipalProfileCache>());
        }

        /// <summary>
        /// Clearing the static override provider and address service here keeps this test's
        /// settings from reaching other tests in the same process.
        /// </summary>
        public void Dispose()
        {
            FeatureSwitchOverrides.SetOverrideProvider(null);
            EmailAddressService.Instance = null;
        }

        // The repeated task as the start registers it: a published model stores 12 GB on a 10 GB licence, in breach
        // for 3 of the 60 allowed days. The first run e-mails the warning, through the background runner's e-mail
        // action, to the organisation's administrator and the model's owner (not to a plain member).
        [Fact]
        public async Task A_model_over_the_storage_limit_gets_a_warning_email_to_the_admins_and_the_model_owner()
        {
            // The clock is fixed, so the breach age is exact: BreachingSince is set three days
            // before now, and the e-mail reports 3 days.
            var now = new DateTime(2026, 12, 14, 12, 0, 0, DateTimeKind.Utc);
            var admin = new User("Ann", "ann", "ann", "ann-id", "ann@example.com");
            var member = new User("Carl", "carl", "carl", "carl-id", "carl@example.com");
            var owner = new User("Bob", "bob", "bob", "bob-id", "bob@example.com");
            var organization = new Organization { Id = Guid.NewGuid() };
            var organizationPolicy = new Policy { Id = Guid.NewGuid() };
            organization.RootPolicy = organizationPolicy;
            organizationPolicy.Organization = organization;
            // Ann's role is the built-in admin role, which is what makes her a recipient; Carl's
            // plain role gives him no e-mail.
            organizationPolicy.UserRoleMapping.AddRole(admin, new GarmeFen.Core.Security.Role { Id = Guid.NewGuid(), IsBuiltInAdminRole = true });
            organizationPolicy.UserRoleMapping.AddRole(member, new GarmeFen.Core.Security.Role { Id = Guid.NewGuid() });
            var model = new ModelResource();
            // Bob is not in the policy at all; he is reached only as the owner of the model that
            // the resource search returns.
            model.AddModelOwner(owner);
            // WarehouseInfo only needs LastKnownSize here; the other constructor arguments are
            // zero, empty or null.
            var publishedModel = new PublishedModelResource
            {
                Data = Mock.Of<IModelState>(s => s.Id == new DomainObjectId(Guid.NewGuid())),
                WarehouseInfo = new ModelWarehouseInfo(null, new SizeInKilobytes(0), new SizeInKilobytes(0), null,
                    Array.Empty<PipelineWarehouseInfo>(), Array.Empty<CustomObjectWarehouseInfo>(), new WarehouseSpaceInfo(),
                    new WarehouseSpaceInfo(), new WarehouseSpaceInfo(), new SizeInKilobytes(0), false) { LastKnownSize = 12 * Gb }
            };
            var licenseStore = new Mock<ILicenseStore>();
            // The licence allows 10 * 1024 = 10,240 MB, which the stored size of 12 * Gb is over.
            licenseStore.Setup(s => s.GetLicense()).Returns(Mock.Of<ILicenseWrapper>(l => l.WarehouseSizeMb == 10 * 1024));
            licenseStore.Setup(s => s.GetLicenseInfo()).Returns(new LicenseInfo { BreachingSince = now.AddDays(-3) });
            var settings = new Mock<ISystemSettingsStore>();
            // The e-mail text needs the external URL, and the From address comes from the
            // publication rule setting; no other setting key is set up.
            settings.Setup(s => s.GetSetting(It.Is<ISetting>(setting => setting.Key == "ExternalUrl"))).Returns("https://bi.example.com/");
            settings.Setup(s => s.GetSetting(It.Is<ISetting>(setting => setting.Key == "PublicationRuleFromAddress"))).Returns("bi@example.com");
            var sent = new List<EmailInfo>();
            var runner = new Mock<IBackgroundRunner>();
            // Mail is never sent directly: each message goes to the runner as a
            // DistributeEmailAction, and the callback collects it.
            runner.Setup(r => r.Run<DistributeEmailAction, EmailInfo>(It.IsAny<EmailInfo>(), It.IsAny<bool>()))
                  .Callback((EmailInfo email, bool _) => sent.Add(email));

            var builder = new ContainerBuilder();
            // Attribute scanning registers DataLimitEmailNotifier the same way the application
            // does, so its real constructor dependencies are resolved.
            builder.RegisterAttributedClasses(typeof(DataLimitEmailNotifier).Assembly);
            builder.RegisterInstance(settings.Object).As<ISystemSettingsStore>();
            builder.RegisterInstance(licenseStore.Object);
            builder.RegisterInstance(Mock.Of<IAllPublishedModelResourceProvider>(p => p.Get() == new[] { publishedModel }));
            builder.RegisterInstance(Mock.Of<IModelDataLimitInfoProvider>());
            builder.RegisterInstance(Mock.Of<IPersistedSystemResourceRepository>());
            // BreachingDaysLimit reads a key the settings store is not set up to answer, and the
            // 60 allowed days in the e-mail come from it.
            builder.RegisterInstance(new BreachingProcessesLimit(settings.Object));
            builder.RegisterInstance(new BreachingDaysLimit(settings.Object));
            builder.RegisterInstance(new AzureSqlWarehouseSizeLimitBufferCalculator()).As<IAzureSqlWarehouseSizeLimitBufferCalculator>();
            builder.RegisterInstance(new ExternalUrl(settings.Object));
            builder.RegisterInstance(new PublicationRuleFromAddress(settings.Object));
            builder.RegisterInstance(runner.Object);
            builder.RegisterInstance(Mock.Of<IOrganizations>(o => o.AllOrganizations == new[] { organization }));
            // The search is answered only for this organisation's typed id, so the model is only
            // found under Ann's organisation.
            builder.RegisterInstance(Mock.Of<IInsecureResourceService>(s =>
                s.SearchAllResources(organization.TypedId, It.IsAny<ISearchFilter[]>()) == new Resource[] { model }));
            builder.RegisterInstance(Mock.Of<IPolicyAccess>(p => p.AllPolicies == new[] { organizationPolicy }));
            var directory = new Mock<IUserDirectory>();
            // The directory returns the User principals it is given unchanged, so recipients keep
            // the e-mail addresses set above.
            directory.Setup(d => d.GetAllUsers(It.IsAny<IEnumerable<SecurityPrincipal>>()))
                     .Returns((IEnumerable<SecurityPrincipal> principals) => principals.OfType<User>().ToList());
            builder.RegisterInstance(directory.Object);
            builder.RegisterInstance(Mock.Of<IClock>(c => c.UtcNow == now)).As<IClock>();
            builder.RegisterInstance(Logger.None).As<Serilog.ILogger>();
            var container = builder.Build();
            // The notifier is found by its IRepeatedTask registration with DataLimitEmailNotifier
            // as the limit type, the way repeated tasks are found at start.
            var registration = container.ComponentRegistry.RegistrationsFor(new TypedService(typeof(IRepeatedTask)))
                                        .Single(r => r.Activator.LimitType == typeof(DataLimitEmailNotifier));
            var notifier = (IRepeatedTask)container.ResolveComponent(registration, Enumerable.Empty<Parameter>());

            await notifier.Run(CancellationToken.None);

            var email = Assert.IsType<ContentBasedEmailInfo>(Assert.Single(sent));
            // The recipients are sorted before comparing, so the test does not depend on the order
            // in which admins and owners are gathered.
            Assert.Equal(new[] { "ann@example.com", "bob@example.com" }, email.To.OrderBy(to => to));
            Assert.Equal(DataLimitEmailText.WarningEmail_Subject, email.Subject);
            // The setting's trailing slash is gone in the expected opening text, and the opening
            // includes 3 days in breach out of 60 allowed.
            Assert.Contains(string.Format(DataLimitEmailText.WarningEmail_Opening, "https://bi.example.com", 3, 60), email.MessageHtml);
        }
    }
}
