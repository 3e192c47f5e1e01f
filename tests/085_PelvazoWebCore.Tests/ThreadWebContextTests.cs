/*
 * Checks that ThreadWebContext.Context sets the current user, organization and culture set on the
 * thread that enters it and restores them on dispose. Each test enters the context inside Task.Run
 * and waits. The values are therefore checked on a pool thread, not on the thread that built the
 * context.
 */
using System.Globalization;
using System.Threading.Tasks;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Security;
using Pelvazo.Web.Core;
using Xunit;

namespace Pelvazo.Web.Core.Tests
{
    public class ThreadWebContextTests
    {
        [Fact]
        public void Context_puts_the_system_user_organization_and_cultures_on_another_thread_until_disposed()
        {
            var organization = new Organization();
            var cultures = CultureSet.Invariant;
            var context = new ThreadWebContext(new SpecifiedUserProvider(InternalUsers.SystemUser), organization, new Cultures(cultures));

            // Wait rethrows any failed assertion from the pool thread, wrapped in an
            // AggregateException, so the test fails on the right line.
            Task.Run(() =>
            {
                using (context.Context())
                {
                    Assert.True(User.CurrentUserIsSystem);
                    Assert.Same(organization, StaticOrganization.Current);
                    Assert.Same(cultures, CurrentCultures.CultureSet);
                }
                // After disposal the system user and the organization override must both be gone
                // from this thread.
                Assert.False(User.CurrentUserIsSystem);
                Assert.Null(StaticOrganization.OrganizationOverride);
            }).Wait();
        }

        [Fact]
        public void Another_user_is_not_run_as_the_system_user()
        {
            // An ordinary user must not make CurrentUserIsSystem true inside the context.
            var user = new User("ann", "ann", "ann", 7);
            var context = new ThreadWebContext(new SpecifiedUserProvider(user), new Organization(), new Cultures(CultureSet.Invariant));

            Task.Run(() => { using (context.Context()) Assert.False(User.CurrentUserIsSystem); }).Wait();
        }

        /// <summary>
        /// Culture provider that hands out the parts of one fixed CultureSet.
        /// </summary>
        class Cultures(CultureSet set) : ICultureProvider
        {
            public CultureInfo ContentCulture => set.Content;
            public CultureInfo FormattingCulture => set.Formatting;
            public CultureInfo CubeCulture => set.Cube;
            public CultureSet CultureSet => set;
        }
    }
}
