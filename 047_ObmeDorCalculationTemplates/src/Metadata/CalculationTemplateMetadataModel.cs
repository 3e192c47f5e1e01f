/*
 * Turns calculation-template metadata JSON into a checked in-memory model. The deserializer first
 * gets a raw serialization model from the schema-validating deserializer, then hands it to the
 * factory. The factory maps each setting by its type into a setting metadata object, recursing
 * into array items. Every non-null label and tooltip key is passed to the resource validator,
 * which is asked to throw when the key is missing. Enum settings must also have a default that
 * appears among their declared values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.CalculationTemplates.Metadata.Serialization;
using ObmeDor.CalculationTemplates.Metadata.Settings;

namespace ObmeDor.CalculationTemplates.Metadata
{
	/// <summary>
	/// Thrown by the factory when an enum setting's default value is not among its declared values.
	/// </summary>
	public class CalculationTemplateMetadataException : Exception
	{
		public CalculationTemplateMetadataException(string message)
			: base(message)
		{
		}
	}

	/// <summary>
	/// Immutable product of the factory; GroupLabelKey and CteQuery are optional and are built from
	/// source values that may be null.
	/// </summary>
	public record CalculationTemplateMetadataModel(
		string NameLabelKey,
		string TooltipKey,
		Maybe<string> GroupLabelKey,
		IReadOnlyList<ICalculationTemplateSettingMetadata> Settings,
		Maybe<CteQueryMetadataModel> CteQuery,
		bool Analytical,
		bool Intensive) : ICalculationTemplateMetadataModel;

	/// <summary>
	/// Registered as a single instance, so both injected collaborators are shared across every
	/// deserialization.
	/// </summary>
	[SingleInstance]
	public class CalculationTemplateMetadataModelDeserializer
	{
		private MCalculationTemplateMetadataModelDeserializer serializationModelDeserializer;
		private CalculationTemplateMetadataModelFactory metadataModelFactory;

		public CalculationTemplateMetadataModelDeserializer(MCalculationTemplateMetadataModelDeserializer serializationModelDeserializer,
			CalculationTemplateMetadataModelFactory metadataModelFactory)
		{
			this.serializationModelDeserializer = serializationModelDeserializer;
			this.metadataModelFactory = metadataModelFactory;
		}

		/// <summary>
		/// Schema errors surface from the first step before any model is built; resource-key and
		/// enum-default failures surface from the factory step.
		/// </summary>
		public CalculationTemplateMetadataModel Deserialize(string json)
		{
			var serializationModel = serializationModelDeserializer.Deserialize(json);
			return metadataModelFactory.Create(serializationModel);
		}
	}

	[SingleInstance]
	public class CalculationTemplateMetadataModelFactory
	{
		private ICalculationTemplateResourceValidator resourceValidator;

		public CalculationTemplateMetadataModelFactory(ICalculationTemplateResourceValidator resourceValidator)
		{
			this.resourceValidator = resourceValidator;
		}

		public CalculationTemplateMetadataModel Create(MCalculationTemplateMetadataModel serializationModel)
		{
			// ToList forces every setting to be built and validated here, before the name, tooltip
			// and group keys are checked.
			var settings = serializationModel.Settings.Select(CreateSetting).ToList();

			return new CalculationTemplateMetadataModel(
				GetLabelKey(serializationModel.NameLabelKey),
				GetTooltip(serializationModel.TooltipKey),
				GetLabelKey(serializationModel.GroupLabelKey),
				settings,
				GetCteQuery(serializationModel),
				serializationModel.Analytical,
				serializationModel.Intensive);
		}

		/// <summary>
		/// Unused fields of the serialized setting are ignored for each type; Array items are
		/// mapped by calling this method again, so nested arrays recurse to any depth, and an
		/// unknown type throws ArgumentOutOfRangeException.
		/// </summary>
		private ICalculationTemplateSettingMetadata CreateSetting(MCalculationTemplateSetting serializationModel)
		{
			switch(serializationModel.Type)
			{
				case MCalculationTemplateSettingType.Expression:
					return new ExpressionCalculationTemplateSettingMetadata(
						serializationModel.Key,
						GetLabelKey(serializationModel.LabelKey),
						GetTooltip(serializationModel.TooltipKey),
						serializationModel.CanBeEmpty,
						GetLabelKey(serializationModel.PlaceholderLabelKey),
						serializationModel.DefaultValue);
				case MCalculationTemplateSettingType.Parameter:
					return new ParameterCalculationTemplateSettingMetadata(
						serializationModel.Key,
						GetLabelKey(serializationModel.LabelKey),
						GetTooltip(serializationModel.TooltipKey));
				case MCalculationTemplateSettingType.Column:
					return new ColumnCalculationTemplateSettingMetadata(
						serializationModel.Key,
						GetLabelKey(serializationModel.LabelKey),
						GetTooltip(serializationModel.TooltipKey),
						serializationModel.IncludeInJoin);
				case MCalculationTemplateSettingType.Array:
					return new ArrayCalculationTemplateSettingMetadata(
						serializationModel.Key,
						GetLabelKey(serializationModel.LabelKey),
						GetTooltip(serializationModel.TooltipKey),
						serializationModel.Items.Select(CreateSetting).ToArray(),
						GetLabelKey(serializationModel.AddItemLabelKey),
						GetTooltip(serializationModel.AddItemTooltipKey),
						serializationModel.MinimumArrayLength);
				case MCalculationTemplateSettingType.Enum:
					return new EnumCalculationTemplateSettingMetadata(
						serializationModel.Key,
						GetLabelKey(serializationModel.LabelKey),
						GetTooltip(serializationModel.TooltipKey),
						GetDefaultEnumValue(serializationModel),
						serializationModel.Values.Select(CreateValue).ToArray());

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static string GetDefaultEnumValue(MCalculationTemplateSetting serializationModel)
		{
			// With Values "Sum" and "Avg", a default of "Avg" is returned, while "Max" throws
			// naming the setting's key.
			if(!serializationModel.DefaultValue.IsIn(serializationModel.Values!.Select(v => v.Value)))
				throw new CalculationTemplateMetadataException($"Could not find default value for setting '{serializationModel.Key}' in 'Values'");

			return serializationModel.DefaultValue;
		}

		private EnumValueMetadata CreateValue(MCalculationTemplateEnumValue enumValue)
		{
			return new EnumValueMetadata(enumValue.Value, GetLabelKey(enumValue.LabelKey));
		}

		/// <summary>
		/// A null key passes through unchecked, so optional keys such as the group or placeholder
		/// may be absent, while any non-null key must pass the validator.
		/// </summary>
		[return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("labelKey")]
		private string GetLabelKey(string labelKey)
		{
			if(labelKey != null)
				resourceValidator.ThrowIfLabelMissing(labelKey);

			return labelKey;
		}

		/// <summary>
		/// Same rule as GetLabelKey, but checks the key as a tooltip resource.
		/// </summary>
		[return: System.Diagnostics.CodeAnalysis.NotNullIfNotNull("tooltipKey")]
		private string GetTooltip(string tooltipKey)
		{
			if(tooltipKey != null)
				resourceValidator.ThrowIfTooltipMissing(tooltipKey);

			return tooltipKey;
		}

		/// <summary>
		/// Returns null when no CTE query is present; otherwise copies each query's script and join
		/// template into component models and keeps the tokens array as given.
		/// </summary>
		private static CteQueryMetadataModel GetCteQuery(MCalculationTemplateMetadataModel serializationModel)
		{
			if(serializationModel.CteQuery != null)
			{
				var queries = serializationModel.CteQuery.Queries.Select(q => new CteQueryComponentMetadataModel(q.QueryScript, q.JoinTemplate)).ToArray();
				return new CteQueryMetadataModel(queries, serializationModel.CteQuery.Tokens);
			}

			return null;
		}
	}
}
