/*
 * Maps source entity type and property names to valid, unique OData identifiers, and maps them
 * back again. Registering a name first replaces invalid characters and truncates the result to 128
 * characters. It then appends or raises a trailing _N index until the name no longer collides.
 * Both directions are stored, so each lookup returns Maybe. Entity type names are unique across
 * the whole mapping, and property names are unique only within a namespace and entity type pair.
 * Registering the same original name twice produces a second OData name, and the reverse lookup
 * then returns the newer one.
 */
using System;
using Pelvazo.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ObmeDor.UI.OData
{
	public interface IEdmModelMapping
	{
		string RegisterEntityType(string originalEntityTypeName);
		string RegisterProperty(string namespaceName, string entityTypeName, string originalPropertyName);
		Maybe<string> GetOriginalEntityTypeName(string oDataEntityTypeName);
		Maybe<string> GetODataEntityTypeName(string originalEntityTypeName);
		Maybe<string> GetOriginalPropertyName(string namespaceName, string entityTypeName, string oDataPropertyName);
		Maybe<string> GetODataPropertyName(string namespaceName, string entityTypeName, string originalPropertyName);
	}

	public class EdmModelMapping : IEdmModelMapping
	{
		/// <summary>
		/// The maximum length an identifier is allowed to have, according to the CSDL specification.
		/// </summary>
		public static readonly int MaximumIdentifierLength = 128;
		/// <summary>
		/// The first character must be a letter, a letter number or an underscore. Later characters
		/// may also be digits, combining marks, connector punctuation or format characters. Each
		/// match is a single character, so "1st name" becomes "_st_name".
		/// </summary>
		private static readonly Regex InvalidIdentifierChars = new(@"^[^\p{L}\p{Nl}_]|(?<!^)[^\p{L}\p{Nl}\p{Nd}\p{Mn}\p{Mc}\p{Pc}\p{Cf}]", RegexOptions.Compiled);
		/// <summary>
		/// Matches an underscore followed by digits at the end of the name. This is the suffix that
		/// IncrementTrailingIndex raises.
		/// </summary>
		private static readonly Regex TrailingIndex = new(@"_(\d+)$", RegexOptions.Compiled);

		private readonly Dictionary<string, string> _entityTypeODataToOriginal = new();
		private readonly Dictionary<string, string> _entityTypeOriginalToOData = new();
		private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> _propertyODataToOriginal = new();
		private readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> _propertyOriginalToOData = new();

		public string RegisterEntityType(string originalEntityTypeName)
		{
			var oDataEntityTypeName = MakeValidODataIdentifier(originalEntityTypeName);
			// Three registrations of "Order" yield "Order", "Order_1" and "Order_2". A name that
			// already ends in _N, such as "Col_5", is raised to "Col_6" on collision.
			while (_entityTypeODataToOriginal.ContainsKey(oDataEntityTypeName))
			{
				oDataEntityTypeName = IncrementTrailingIndex(oDataEntityTypeName);
			}
			_entityTypeODataToOriginal[oDataEntityTypeName] = originalEntityTypeName;
			_entityTypeOriginalToOData[originalEntityTypeName] = oDataEntityTypeName;
			return oDataEntityTypeName;
		}

		public string RegisterProperty(string namespaceName, string entityTypeName, string originalPropertyName)
		{
			// Property maps are nested by namespace and then by entity type. Lookups must pass the
			// same names that were used at registration.
			var oDataToOriginalForEntityType = _propertyODataToOriginal
				.GetOrCreateNew(namespaceName, () => new Dictionary<string, Dictionary<string, string>>())
				.GetOrCreateNew(entityTypeName, () => new Dictionary<string, string>());

			var oDataPropertyName = MakeValidODataIdentifier(originalPropertyName);
			while (oDataToOriginalForEntityType.ContainsKey(oDataPropertyName))
			{
				oDataPropertyName = IncrementTrailingIndex(oDataPropertyName);
			}

			oDataToOriginalForEntityType[oDataPropertyName] = originalPropertyName;
			// The reverse map is overwritten by each registration, so it keeps the latest OData
			// name for an original property name.
			_propertyOriginalToOData
				.GetOrCreateNew(namespaceName, () => new Dictionary<string, Dictionary<string, string>>())
				.GetOrCreateNew(entityTypeName, () => new Dictionary<string, string>())
				[originalPropertyName] = oDataPropertyName;

			return oDataPropertyName;
		}

		public Maybe<string> GetOriginalEntityTypeName(string oDataEntityTypeName) => _entityTypeODataToOriginal.GetMaybe(oDataEntityTypeName);

		public Maybe<string> GetODataEntityTypeName(string originalEntityTypeName) => _entityTypeOriginalToOData.GetMaybe(originalEntityTypeName);

		public Maybe<string> GetOriginalPropertyName(string namespaceName, string entityTypeName, string oDataPropertyName) => (_propertyODataToOriginal.Get(namespaceName)?.Get(entityTypeName)?.Get(oDataPropertyName)).Maybe();

		public Maybe<string> GetODataPropertyName(string namespaceName, string entityTypeName, string originalPropertyName) => (_propertyOriginalToOData.Get(namespaceName)?.Get(entityTypeName)?.Get(originalPropertyName)).Maybe();

		private static string IncrementTrailingIndex(string identifier)
		{
			var match = TrailingIndex.Match(identifier);
			// With no suffix the counter starts at 0 and becomes _1. A digit run beyond the int
			// range makes int.Parse throw OverflowException.
			int currentIndex = match.Success ? int.Parse(match.Groups[1].Value) : 0;
			currentIndex++;
			var indexString = $"_{currentIndex}";
			var identifierWithoutIndex = TrailingIndex.Replace(identifier, string.Empty);
			// The base is cut so that base plus suffix fits in 128 characters. A colliding
			// 128-character name keeps 126 characters and gains "_1".
			return identifierWithoutIndex.Substring(0, Math.Min(identifierWithoutIndex.Length, MaximumIdentifierLength - indexString.Length)) + indexString;
		}

		/// <summary>
		/// Each invalid character becomes exactly one underscore, so the replaced string has the
		/// source's length and the cut to 128 characters stays within bounds.
		/// </summary>
		private static string MakeValidODataIdentifier(string sourceIdentifier) => InvalidIdentifierChars.Replace(sourceIdentifier, "_").Substring(0, Math.Min(sourceIdentifier.Length, MaximumIdentifierLength));
	}
}
