/*
 * Tests package search, cleanup and constraints. The search must pick, per id, the newest version
 * that meets a tag constraint and a client-API constraint. The cleaner must keep only the newest
 * installed version of each package. Each constraint must give the same answer as a query filter
 * (Apply) and as a check on one package (IsSatisfiedBy).
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using global::NuGet;
using ObmeDor.NuGet.PackageManagement;
using PackageManager = ObmeDor.NuGet.PackageManagement.PackageManager;
using Xunit;

namespace ObmeDor.NuGet.Tests
{
    public class PackageSearchTests
    {
        private static readonly Serilog.ILogger Logger = Serilog.Core.Logger.None;

        [Fact]
        public async Task The_newest_plugin_built_against_a_compatible_client_api_is_chosen_from_a_folder_feed()
        {
            using var feed = new Feed();
            feed.Add("Plugin.Sage", "1.0.0", "datasource", ("Client.Api", "[2.1.0]"));
            feed.Add("Plugin.Sage", "1.1.0", "datasource", ("Client.Api", "2.3.5"));
            feed.Add("Plugin.Sage", "2.0.0", "datasource", ("Client.Api", "3.0.0"));
            feed.Add("Plugin.Nav", "1.0.0", "datasource", ("Client.Api", "2.4.0"));
            feed.Add("Other.Tool", "1.0.0", "tool", ("Client.Api", "2.4.0"));

            // The host runs client API 2.3: plugins built against 2.3.0 up to any 2.x are usable.
            var constraint = PackageConstraint.SatisfiesAll(
                PackageConstraint.HasTag("datasource"),
                PackageConstraint.HasClientApiDependency(new AssemblyName("Client.Api") { Version = new Version(2, 3, 0, 0) }));

            var found = await new PackageSearchService(Logger)
                .FindLatestPackages(NuGetRepository.For(new Uri(feed.Folder)), constraint, CancellationToken.None);

            // Trace against host API 2.3: the first package's 1.0.0 needs exactly 2.1.0, so it is
            // out. Its 1.1.0 needs 2.3.5 or later and is accepted. Its 2.0.0 needs 3.0.0, so it is
            // out. The second package needs 2.4.0 and is accepted. Other.Tool lacks the tag. So
            // 1.1.0 wins, not the newest 2.0.0.
            Assert.Equal(new[] { "Plugin.Nav 1.0.0", "Plugin.Sage 1.1.0" },
                         found.Select(p => p.Id + " " + p.Version).OrderBy(s => s));
        }

        [Fact]
        public async Task The_cleaner_keeps_only_the_newest_installed_version_of_each_package()
        {
            using var installed = new Feed();
            // Versions are added out of order, so the newest must be found by version, not by
            // insertion order.
            foreach (var version in new[] { "1.0.0", "1.2.0", "1.1.0" })
            {
                var nupkg = installed.Add("Plugin.Sage", version);
                // Installed layout: packages/Id.Version/Id.Version.nupkg
                var folder = System.IO.Path.Combine(installed.Folder, "Plugin.Sage." + version);
                System.IO.Directory.CreateDirectory(folder);
                System.IO.File.Move(nupkg, System.IO.Path.Combine(folder, System.IO.Path.GetFileName(nupkg)));
            }

            var packagesPath = new PackagesPath(installed.Folder);
            var cleaner = new PackageCleaner(new PackageSearchService(Logger), new PackageManager(Logger, null), packagesPath, Logger);
            await cleaner.UninstallOldVersionsForAllPackages(CancellationToken.None);

            // Only 1.2.0 remains; 1.0.0 and 1.1.0 are removed.
            Assert.Equal(new[] { "Plugin.Sage.1.2.0" },
                         System.IO.Directory.GetDirectories(installed.Folder).Select(System.IO.Path.GetFileName));
        }

        [Fact]
        public void Query_and_package_checks_agree_on_tags_ids_and_dependency_ranges()
        {
            IPackage Package(string id, string version, string tags, params (string Id, string Version)[] deps)
            {
                var builder = new PackageBuilder { Id = id, Version = new SemanticVersion(version), Description = id };
                builder.Authors.Add("tests");
                foreach (var tag in tags.Split(' ')) builder.Tags.Add(tag);
                builder.DependencySets.Add(new PackageDependencySet(null, deps.Select(d => new PackageDependency(d.Id, VersionUtility.ParseVersionSpec(d.Version)))));
                var stream = new System.IO.MemoryStream();
                builder.Save(stream);
                // The stream must be rewound after Save, or ZipPackage would start reading at its
                // end.
                stream.Position = 0;
                return new ZipPackage(stream);
            }

            var web = Package("A", "1.0.0", "web", ("Api", "2.0.0"));
            // "AB" and "webapi" share prefixes with "A" and "web", so they test whole-word
            // matching.
            var webapi = Package("AB", "1.0.0", "webapi", ("Api", "3.0.0"));
            var packages = new[] { web, webapi }.AsQueryable();

            // A tag and an id match whole words only, in the query as in the single check.
            var tag = PackageConstraint.HasTag("web");
            Assert.Equal(new[] { "A" }, tag.Apply(packages).Select(p => p.Id));
            Assert.True(tag.IsSatisfiedBy(web));
            Assert.False(tag.IsSatisfiedBy(webapi));
            Assert.Equal(new[] { "A" }, PackageConstraint.IsPackage("A").Apply(packages).Select(p => p.Id));
            // IsPackage with no ids throws ArgumentException.
            Assert.Throws<ArgumentException>(() => PackageConstraint.IsPackage());

            // A host on API 2.3 accepts plugins built for 2.0 to 2.3.x, not 3.0.
            var host = PackageConstraint.HasHostApiDependency(new AssemblyName("Api") { Version = new Version(2, 3, 0, 0) });
            Assert.True(host.IsSatisfiedBy(web));
            // The first package needs Api 2.0.0 or later and fits; the second needs 3.0.0 or later
            // and is refused.
            Assert.False(host.IsSatisfiedBy(webapi));
            // A package without the named dependency fails the check.
            Assert.False(PackageConstraint.HasDependency("Missing", new SemanticVersion("1.0.0").AsMinimumVersion()).IsSatisfiedBy(web));

            // A conditional rule binds only the packages meeting its condition.
            var onlyWebNeedsApi3 = PackageConstraint.WhenPackage(PackageConstraint.HasTag("web"), PackageConstraint.HasDependency("Api", new SemanticVersion("3.0.0").AsMinimumVersion()));
            Assert.False(onlyWebNeedsApi3.IsSatisfiedBy(web));
            // The first package has the tag but needs only Api 2.0.0 or later, so it fails. The
            // second lacks the whole-word tag, so the rule does not bind it and it passes.
            Assert.True(onlyWebNeedsApi3.IsSatisfiedBy(webapi));
        }
    }
}
