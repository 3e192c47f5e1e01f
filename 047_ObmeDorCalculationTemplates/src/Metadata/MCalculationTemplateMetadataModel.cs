/*
 * Checks metadata JSON against a JSON schema embedded in this assembly, then deserializes it with
 * Newtonsoft.Json, reading enums from their string names. The schema is loaded and parsed once,
 * lazily on first use, and shared by all calls. Any validation error stops deserialization, and
 * all errors are reported together in InvalidCalculationTemplateSchemaException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using NJsonSchema;
using NJsonSchema.Validation.FormatValidators;
using ObmeDor.CalculationTemplates.Metadata.Serialization;
using Pelvazo.Reflection;
using Pelvazo.Text;

namespace ObmeDor.CalculationTemplates.Metadata
{
	[SingleInstance]
	public class MCalculationTemplateMetadataModelDeserializer
	{
		/// <summary>
		/// Lazy's default thread-safe mode runs GetSchema only once even with concurrent callers,
		/// and a load failure is cached and rethrown on later calls.
		/// </summary>
		private static readonly Lazy<JsonSchema> LazySchema = new(GetSchema);

		public MCalculationTemplateMetadataModel Deserialize(string json)
		{
			// Materialized once so the emptiness check and the exception share the same evaluated
			// error list.
			var errors = ValidateJson(json)
				.ToList();

			if(errors.Any())
				throw new InvalidCalculationTemplateSchemaException(errors);

			// Lets enum fields such as the setting type appear as their names in the JSON.
			var settings = new JsonSerializerSettings
			{
				Converters = {new StringEnumConverter()}
			};

			return JsonConvert.DeserializeObject<MCalculationTemplateMetadataModel>(json, settings);
		}

		private static IEnumerable<NJsonSchema.Validation.ValidationError> ValidateJson(string json)
		{
			var jsonSchema = LazySchema.Value;

			var errors = jsonSchema
				.Validate(json);

			return errors;
		}

		private static JsonSchema GetSchema()
		{
			var containingType = typeof(MCalculationTemplateMetadataModelDeserializer);
			var containingNamespace = containingType.Namespace;
			// Resolves to
			// "ObmeDor.CalculationTemplates.Metadata.CalculationTemplateMetadataSchema.json";
			// renaming the namespace breaks the lookup.
			var resourceName = containingNamespace + ".CalculationTemplateMetadataSchema.json";

			var assembly = containingType.Assembly;

			var schemaString = assembly.GetEmbeddedResourceString(resourceName);

			var schemaTask = JsonSchema.FromJsonAsync(schemaString);
			// Blocks on the async parse because the Lazy factory must be synchronous.
			return schemaTask.ConfigureAwait(false).GetAwaiter().GetResult();
		}
	}

	public class InvalidCalculationTemplateSchemaException : Exception
	{
		public IReadOnlyList<NJsonSchema.Validation.ValidationError> Errors { get; }

		public InvalidCalculationTemplateSchemaException(IReadOnlyList<NJsonSchema.Validation.ValidationError> errors)
			: base(BuildErrorMessage(errors))
		{
			Errors = errors;
		}

		private static string BuildErrorMessage(IEnumerable<NJsonSchema.Validation.ValidationError> errors)
		{
			// Two errors yield two "Property Path: …; Error kind: …; Property name: …" entries
			// separated by a newline and a tab.
			return errors
				.Select(e => $"Property Path: {e.Path}; Error kind: {e.Kind}; Property name: {e.Property}")
				.Join("\n\t");
		}
	}
}
