using System.Linq;

using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Enums
{
	/// <summary>
	/// Contains the configuration of a 'picklist' on a pipeline. This is used to configure whether people can select values from this pipeline
	/// in a user-interface.
	/// </summary>
	/// <param name="Enabled">Whether the pipeline is configured for 'picklist' usage.</param>
	/// <param name="CaptionColumn">The column that is used as a caption for the picklist.</param>
	public record PicklistConfiguration(bool Enabled, ILocalColumnReference CaptionColumn)
	{
		/// <summary>
		/// The default picklist configuration value.
		/// </summary>
		public static PicklistConfiguration NotConfigured => new(false, null);
	}
}
