using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Pelvazo.Collections;
using Pelvazo.Exceptions;

namespace Pelvazo.Web.Core.OData {
    /// <summary>
    /// A <see cref="IEdmModelMapping"/> that maps original model name and property name permitting
    /// only valid InvalidIdentifierChars according to the rules of C# variable names.
    /// </summary>
    public class EdmModelMapping : IEdmModelMapping {
        /// <summary>
        /// An <see cref="EntityTypeInfo"/> to property name mapping.
        /// Subsequently used to lookup property origins based
        /// on OData property.
        /// </summary>
        private readonly Dictionary<string, string> _entityTypeODataToOriginal = new Dictionary<string, string>();

        /// <summary>
        /// A <see cref="EntityTypeInfo"/> to property name mapping;
        /// subsequently used to lookup property OData names based
        /// on origin property.
        /// </summary>
        private readonly Dictionary<string, string> _entityTypeOriginalToOData = new Dictionary<string, string>();

        /// <summary>
        /// Lookup from OData name to property type name to original property name;
        /// subsequently used to lookup property origins based
        /// on OData property.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> _propertyODataToOriginal =
            new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        /// <summary>
        /// Lookup from original property name to property type name to OData name;
        /// used to lookup property OData names based
        /// on origin property.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> _propertyOriginalToOData =
            new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        /// <summary>
        /// Registered names are truncated to this length, including any "_n" collision suffix.
        /// </summary>
        public static readonly int MaximumIdentifierLength = 128;
        /// <summary>
        /// The first character must be a letter, a letter number or '_'. Later characters may also
        /// be digits, marks, connector punctuation or format characters. Each invalid character is
        /// matched separately, so "1a b" becomes "_a_b".
        /// </summary>
        static readonly Regex InvalidIdentifierChars = new Regex("^[^\\p{L}\\p{Nl}_]|(?<!^)[^\\p{L}\\p{Nl}\\p{Nd}\\p{Mn}\\p{Mc}\\p{Pc}\\p{Cf}]", RegexOptions.Compiled);
        private static readonly Regex TrailingIndex = new Regex("_(\\d+)$", RegexOptions.Compiled);

        /// <summary>
        /// An EntityType typeName may only contain legal C# identifier characters; if needed,
        /// illegal characters will be replaced with '_'; collisions will be appended
        /// with a '_' followed by a increasing index.
        /// </summary>
        /// <param name="originalEntityTypeName">The typeName of the entity type to register.</param>
        public string RegisterEntityType(string originalEntityTypeName) {
            // Decorate if colliding
            var oDataEntityTypeName = MakeValidODataIdentifier(originalEntityTypeName);
            // Sanitising can map different names to the same identifier, so a numeric suffix is
            // bumped until the name is unused.
            while (_entityTypeODataToOriginal.ContainsKey(oDataEntityTypeName)) {
                oDataEntityTypeName = IncrementTrailingIndex(oDataEntityTypeName);
            }

            // Re-registering the same original name adds a second OData name, and the reverse map
            // then points to the newest one.
            _entityTypeODataToOriginal[oDataEntityTypeName] = originalEntityTypeName;
            _entityTypeOriginalToOData[originalEntityTypeName] = oDataEntityTypeName;
            return oDataEntityTypeName;
        }

        /// <summary>
        /// Registers a property of an entity type.
        /// Property names are converted to legal C# variable names, decorating with an additional
        /// increasing index if the converted name collides with an already registered one.
        /// </summary>
        /// <param name="namespaceName">
        /// The typeName of the EDM model namespace that also matches the
        /// typeName of the <see cref="IOptionalService" />
        /// that provides EDM services.
        /// </param>
        /// <param name="entityTypeName">The typeName of the EDM model entity to add the property to.</param>
        /// <param name="originalPropertyName">The original property typeName to add.</param>
        public string RegisterProperty(string namespaceName, string entityTypeName, string originalPropertyName) {
            // Property names are unique per namespace and entity type, not globally.
            var originalProperties = _propertyODataToOriginal.GetOrCreateNew(namespaceName, () => new Dictionary<string, Dictionary<string, string>>()).GetOrCreateNew(entityTypeName, () => new Dictionary<string, string>());

            var oDataPropertyName = MakeValidODataIdentifier(originalPropertyName);

            // Decorate if colliding
            while (originalProperties.ContainsKey(oDataPropertyName)) {
                oDataPropertyName = IncrementTrailingIndex(oDataPropertyName);
            }

            originalProperties[oDataPropertyName] = originalPropertyName;
            _propertyOriginalToOData.GetOrCreateNew(namespaceName, () => new Dictionary<string, Dictionary<string, string>>()).GetOrCreateNew(entityTypeName, () => new Dictionary<string, string>())[originalPropertyName] = oDataPropertyName;

            return oDataPropertyName;
        }

        /// <summary>
        /// Gets the original EntityType typeName for a C# legal EdmModel EntityType typeName.
        /// </summary>
        /// <param name="oDataEntityTypeName">The name of the EDM model entity to lookup.</param>
        public Maybe<string> GetOriginalEntityTypeName(string oDataEntityTypeName) => _entityTypeODataToOriginal.GetMaybe(oDataEntityTypeName);

        /// <summary>
        /// Gets the C# legal EdmModel EntityType typeName for an original EntityType typeName.
        /// </summary>
        /// <param name="originalEntityTypeName">The original entity type name.</param>
        public Maybe<string> GetODataEntityTypeName(string originalEntityTypeName) =>
            _entityTypeOriginalToOData.GetMaybe(originalEntityTypeName);

        public Maybe<string> GetOriginalPropertyName(string namespaceName, string entityTypeName, string oDataPropertyName) => (_propertyODataToOriginal.Get(namespaceName)?.Get(entityTypeName)?.Get(oDataPropertyName)).Maybe();

        public Maybe<string> GetODataPropertyName(string namespaceName, string entityTypeName, string originalPropertyName) => (_propertyOriginalToOData.Get(namespaceName)?.Get(entityTypeName)?.Get(originalPropertyName)).Maybe();

        /// <summary>
        /// Bumps or appends a "_n" suffix, so "Name" becomes "Name_1" and "Name_1" becomes
        /// "Name_2". The stem is cut so the result stays within MaximumIdentifierLength. An
        /// original name that already ends in "_5" continues from "_6".
        /// </summary>
        private static string IncrementTrailingIndex(string identifier) {
            var match = TrailingIndex.Match(identifier);
            // int.Parse throws on a digit run too long for Int32.
            var index = match.Success ? int.Parse(match.Groups[1].Value) : 0;
            index++;

            var indexAsString = $"_{index}";
            var nameWithTrailingIndexReplaced = TrailingIndex.Replace(identifier, string.Empty);
            return nameWithTrailingIndexReplaced.Substring(0, Math.Min(nameWithTrailingIndexReplaced.Length,
                MaximumIdentifierLength - indexAsString.Length)) + indexAsString;
        }

        /// <summary>
        /// Returns a converted and truncated name for <paramref name="sourceIdentifier" />.  Names
        /// are converted by <see cref="FixIdentifier" /> and truncated to
        /// <see cref="EdmModelMapping.MaximumIdentifierLength" />.
        /// </summary>
        /// <param name="sourceIdentifier">Identifier to create C# legal identifier from if determined needed.</param>
        /// <returns>System.String.</returns>
        private string MakeValidODataIdentifier(string sourceIdentifier) {
            var newName = FixIdentifier(sourceIdentifier);
            return newName.Substring(0, Math.Min(newName.Length, MaximumIdentifierLength));
        }

        /// <summary>
        /// Converts any cumulative <see cref="InvalidIdentifierChars" />
        /// as needed to legal ODataIdentifier.
        /// </summary>
        /// <param name="sourceIdentifier">Originating identifier.</param>
        /// <returns>System.String.</returns>
        protected virtual string FixIdentifier(string sourceIdentifier) => InvalidIdentifierChars.Replace(sourceIdentifier, "_");
    }
}
