/*
 * A record holding common output transform state: an optional template reference and a map from
 * string keys to column ids.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
	public record CommonOutputTransformSettingsState(
		Maybe<ICommonOutputStepTemplateReferenceState> Template,
		IDictionary<string, ColumnId> ColumnMappings) :
			IWarehouseTransformSettings
	{
		/// <summary>
		/// The mappings can be set only while the record is being built. Template, on the next
		/// line, can still be reassigned afterwards.
		/// </summary>
		public IDictionary<string, ColumnId> ColumnMappings { get; init; } = ColumnMappings;
		public Maybe<ICommonOutputStepTemplateReferenceState> Template { get; set; } = Template;

		/// <summary>
		/// Starts with no template and an empty, writable mapping dictionary.
		/// </summary>
		public CommonOutputTransformSettingsState() : this(Maybe.None<ICommonOutputStepTemplateReferenceState>(), new Dictionary<string, ColumnId>()) { }
    }
}
