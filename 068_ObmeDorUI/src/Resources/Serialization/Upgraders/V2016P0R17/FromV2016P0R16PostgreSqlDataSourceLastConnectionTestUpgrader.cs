/*
 * Rebuilds the stored LastTestConnectionTriggerSummary text for PostgreSQL data sources in the
 * V2016P0R16 to V2016P0R17 step. Upgrade filters on the data source type and reads the Settings
 * key/value array into a dictionary. Host, Database, UserName and Password are then wrapped in a
 * small tree of dependency wrappers, and the tree's rendered text is written back onto the JSON. A
 * typed node renders as a "Type:" header followed by each named dependency, and each nesting level
 * passes through IndentAllLines once more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using ObmeDor.Core;
using Pelvazo.Serialization;
using Pelvazo.Text;
using Pelvazo.Collections;

namespace ObmeDor.UI.Resources.Serialization.Upgraders.V2016P0R17
{
    public class FromV2016P0R16PostgreSqlDataSourceLastConnectionTestUpgrader : IJObjectUpgrader, IJObjectUpgradeTransform
    {
        private const string DataSourceTypeName = "ObmeDor.DataSource.PostgreSql.PostgreSqlDataSource, ObmeDor.DataSource.PostgreSql";
        
        public Version FromVersion
        {
            get { return LegacyModellerVersion.V2016P0R16; }
        }

        public Version ToVersion
        {
            get { return LegacyModellerVersion.V2016P0R17; }
        }

        public bool CanUpgrade(string qualifiedClassName)
        {
            return qualifiedClassName == "ObmeDor.SerializationModel.SDataSource, ObmeDor.SerializationModel";
        }

        public void Downgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            throw new NotImplementedException();
        }

        public void Upgrade(JsonObject json, IUpgradeMessageLogger logger)
        {
            var typeProperties = json.ValueAs<JsonObject>("TypeProperties");
            // The comparison against the exact assembly-qualified name means any other data source
            // type returns here with no change.
            if (typeProperties.ValueAs<string>("AssemblyQualifiedName") != DataSourceTypeName)
            {
                return;
            }
            RecomputeLastTestConnectionTriggerSummary(json);
        }

        private void RecomputeLastTestConnectionTriggerSummary(JsonObject json)
        {
            // Overwrites any earlier summary with one computed from the current Settings values.
            json["LastTestConnectionTriggerSummary"] = ComputeTestConnectionTriggerSettingSummary(json).ComputeSummary();
        }

        private IDependencyWrapper ComputeTestConnectionTriggerSettingSummary(JsonObject json)
        {
            // All four keys read below must exist in Settings, or the dictionary indexer throws
            // KeyNotFoundException.
            var settings = GetSettings(json);                       
            // The summary header uses the data source's own type name, so the first line reads
            // "Type: PostgreSqlDataSource".
            var postgreSqlDataSource = new NonPrimitiveDependencyWrapper("PostgreSqlDataSource");

            postgreSqlDataSource.AddDependency("Host", new PrimitiveDependencyWrapper(settings["Host"]));            
            postgreSqlDataSource.AddDependency("Database", new PrimitiveDependencyWrapper(settings["Database"]));  
            postgreSqlDataSource.AddDependency("UserName", new PrimitiveDependencyWrapper(settings["UserName"]));            
            postgreSqlDataSource.AddDependency("Password", new PrimitiveDependencyWrapper(settings["Password"]));
            return postgreSqlDataSource;
        }

        private static IDictionary<string, string> GetSettings(JsonObject json)
        {
            // ToDictionary throws ArgumentException when two entries share a Key. Each Key and
            // Value is turned into text with ToString.
            return json.ValueAs<JsonObject>("Settings")
                       .ValueAs<JsonArray>("$values")
                       .Values<JsonObject>()
                       .ToDictionary(s => s["Key"].ToString(), s => s["Value"].ToString());
        }


        /// <summary>
        /// A node is either a leaf holding a string or a named type with child dependencies.
        /// ComputeSummary renders the whole subtree as text.
        /// </summary>
        private interface IDependencyWrapper
        {
            string ComputeSummary();
        }

        private class NonPrimitiveDependencyWrapper : IDependencyWrapper
        {
            /// <summary>
            /// Each name maps to a list so it can hold several wrappers. Dictionary.Add rejects a
            /// repeated name with ArgumentException.
            /// </summary>
            private readonly IDictionary<string, IEnumerable<IDependencyWrapper>> _dependencies;
            private readonly string _typeName;

            public NonPrimitiveDependencyWrapper(string typeName)
            {
                _typeName = typeName;
                _dependencies = new Dictionary<string, IEnumerable<IDependencyWrapper>>();
            }

            public void AddDependency(string name, IDependencyWrapper dependency)
            {
                AddDependency(name, dependency.ToEnumerable());
            }

            private void AddDependency(string name, IEnumerable<IDependencyWrapper> dependencies)
            {
                // ToList copies the sequence when the dependency is added, so later changes to the
                // source do not alter this node.
                _dependencies.Add(name, dependencies.ToList());
            }

            public string ComputeSummary()
            {
                // The result is "Type: PostgreSqlDataSource", a newline, then each named block
                // passed through IndentAllLines(1). With Host = db1, that block is "Host:" over
                // "db1", and db1 was already indented once by GetDependentSummary, so it sits two
                // steps deeper than the Type line.
                return "Type: " + _typeName + Environment.NewLine +
                       _dependencies.Select(d => GetDependentSummary(d).IndentAllLines(1)).Join(Environment.NewLine);
            }

            private static string GetDependentSummary(KeyValuePair<string, IEnumerable<IDependencyWrapper>> dependencies)
            {
                // Several wrappers under one name are rendered one after another, each indented
                // once and joined by newlines.
                return dependencies.Key + ":" + Environment.NewLine +
                       dependencies.Value.Select(v => v.ComputeSummary().IndentAllLines(1)).Join(Environment.NewLine);
            }
        }

        private class PrimitiveDependencyWrapper : IDependencyWrapper
        {
            private readonly string _value;

            public PrimitiveDependencyWrapper(string value)
            {
                _value = value;
            }

            public string ComputeSummary()
            {
                // A leaf renders as its raw string with no label, because the label comes from the
                // parent's dependency name.
                return _value;
            }
        }
    }
}
