/*
 * Checks the SQL persistence layer against its own setup. The LINQ-to-SQL mapping of
 * PelvazoDBDataContext must match the embedded upgrade scripts, table by table and column by
 * column. The upgrader must fail with distinct exceptions when no database is configured and when
 * the database cannot be reached. The manager must report itself offline in both of those cases.
 * The unreachable database is a loopback address on port 1 with a one-second connect timeout, so
 * those tests fail fast without a real server.
 */
using System.Data.Linq.Mapping;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Persistence.Sql;
using Serilog;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class PersistenceTests
    {
        /// <summary>
        /// Prefix of the embedded resource names; together with the ".sql" suffix it picks out the
        /// upgrade scripts among the assembly's resources.
        /// </summary>
        private const string UpgradeScripts = "GarmeFen.Core.Persistence.Sql.UpgradeScripts.";

        /// <summary>
        /// Every table and column the data context maps is created by the DbUp scripts the upgrader
        /// reads (under the name UpgradeScriptsProvider looks for).
        /// </summary>
        [Fact]
        public void UpgradeScriptCreatesEveryMappedTableAndColumn()
        {
            var assembly = typeof(PelvazoDBDataContext).Assembly;
            // All scripts are joined into one string, so a table may be created in any script
            // file.
            var script = string.Concat(assembly.GetManifestResourceNames()
                .Where(name => name.StartsWith(UpgradeScripts) && name.EndsWith(".sql"))
                .Select(name =>
                {
                    using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)!))
                    {
                        return reader.ReadToEnd();
                    }
                }));

            // Builds the mapping model from the attributes on the data context type, without any
            // database connection.
            var model = new AttributeMappingSource().GetModel(typeof(PelvazoDBDataContext));
            foreach (var table in model.GetTables())
            {
                // Table names map as "dbo.X", and the regex below adds the [dbo] part itself, so
                // only X is kept.
                var name = table.TableName.Replace("dbo.", "");
                // The lazy group runs from the opening parenthesis to the first newline followed
                // by ");". For example, "CREATE TABLE [dbo].[Foo] (\n [Id] INT\n);" captures "\n
                // [Id] INT". Singleline lets the dot cross lines, and a closing ");" that is
                // indented will not match.
                var create = Regex.Match(script, @"CREATE TABLE \[dbo\]\.\[" + Regex.Escape(name) + @"\] \((.*?)\n\);", RegexOptions.Singleline);
                Assert.True(create.Success, "no CREATE TABLE for " + table.TableName);
                // Only persistent non-association members are real columns; association properties
                // have no column to look for.
                foreach (var column in table.RowType.DataMembers.Where(m => m.IsPersistent && !m.IsAssociation))
                {
                    // The bracketed name is searched only inside the captured body, so a column
                    // created by a later ALTER TABLE would not count.
                    Assert.Contains("[" + column.MappedName + "]", create.Groups[1].Value);
                }
            }
        }

        [Fact]
        public void UpgraderWithoutAConfiguredDatabaseRefusesToRun()
        {
            // A fresh ConfigurationStore leaves DatabaseConfiguration null, which is the "not
            // configured" case.
            var upgrader = new SqlPersistenceUpgrader(new ConfigurationStore(), new LoggerConfiguration().CreateLogger());

            Assert.Throws<DatabaseNotConfiguredException>(() => upgrader.Upgrade());
        }

        [Fact]
        public void UpgraderReportsADatabaseThatCannotBeReached()
        {
            var store = new ConfigurationStore
            {
                DatabaseConfiguration = new DatabaseConfiguration("Data Source=127.0.0.1,1;Initial Catalog=Portal;User ID=portal;Password=x;Connect Timeout=1")
            };
            var upgrader = new SqlPersistenceUpgrader(store, new LoggerConfiguration().CreateLogger());

            // With a configuration present but no server listening, the failure shows up as
            // PersistenceException instead of DatabaseNotConfiguredException.
            Assert.Throws<PersistenceException>(() => upgrader.Upgrade());
        }

        [Fact]
        public void PersistenceManagerIsOfflineWhileTheDatabaseDoesNotAnswer()
        {
            var store = new ConfigurationStore();
            var manager = new SqlPersistenceManager(store);
            Assert.False(manager.IsOnline);

            // The manager reads the configuration from the same store object, so changing the
            // store after construction is seen. It still reports offline because the server does
            // not answer.
            store.DatabaseConfiguration = new DatabaseConfiguration("Data Source=127.0.0.1,1;Initial Catalog=Portal;User ID=portal;Password=x;Connect Timeout=1");
            Assert.False(manager.IsOnline);
        }

        /// <summary>
        /// A mutable store, so a test can set or replace the database configuration after a
        /// component has been built on it.
        /// </summary>
        private class ConfigurationStore : IDatabaseConfigurationStore
        {
            public DatabaseConfiguration DatabaseConfiguration { get; set; }
        }
    }
}
