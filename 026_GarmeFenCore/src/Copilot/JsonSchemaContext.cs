/*
 * Gives each referenced schema key a unique definition name, stores JSON Schema definitions under
 * those names, and builds "#/$defs/..." reference strings to them. Names are fixed at construction
 * from the key set, so SetDefinition and GetReference throw for keys outside that set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GarmeFen.Core.Copilot
{
    public class JsonSchemaContext
    {
        HashSet<SchemaKey> _referencedSchemas;
        readonly Dictionary<SchemaKey, string> _schemaNames;
        readonly Dictionary<string, JsonObject> _definitions;

        public JsonSchemaContext(HashSet<SchemaKey> referencedSchemas)
        {
            _referencedSchemas = referencedSchemas;
            _schemaNames = GenerateSchemaNames(_referencedSchemas);
            _definitions = new Dictionary<string, JsonObject>();
        }

        private static Dictionary<SchemaKey, string> GenerateSchemaNames(HashSet<SchemaKey> referencedSchemas)
        {
            var result = new Dictionary<SchemaKey, string>();
            var usedNames = new HashSet<string>();

            foreach (var key in referencedSchemas)
            {
                string baseName = key.IsNullable ? "Nullable" : string.Empty;
                // The generic arity after the backtick is dropped and nullable keys get a
                // "Nullable" prefix, so List`1 becomes List.
                baseName = baseName + key.Type.Name.Split(new char[] { '`' })[0];

                int suffix = 2;
                // On a clash the suffix is appended to the current name, so repeated clashes
                // accumulate: List, List2, then List23.
                while (!usedNames.Add(baseName))
                    baseName = string.Format("{0}{1}", baseName, suffix++);

                result[key] = baseName;
            }

            return result;
        }

        public bool IsReferenced(SchemaKey key) =>
            _referencedSchemas.Contains(key);

        /// <summary>
        /// Setting the same key again replaces its earlier definition.
        /// </summary>
        public void SetDefinition(SchemaKey schemaKey, JsonObject definition) =>
            _definitions[_schemaNames[schemaKey]] = definition;

        public string GetReference(SchemaKey key) =>
            $"#/$defs/{_schemaNames[key]}";

        public IEnumerable<KeyValuePair<string, JsonObject>> Definitions =>
            _definitions.AsEnumerable();
    }
}
