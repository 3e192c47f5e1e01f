namespace Pelvazo.DataSource.Api.Metadata.Serialization
{
	/// <summary>
	///     Information about the companies in a company source.
	/// </summary>
	public class MCompanyOptions
	{
		/// <summary>
		///     The setting key set by Pelvazo when the source has companies. The datasource is required to
		///     support this setting and will be called with either the primary company or a list of
		///     selected companies.
		/// </summary>
		public required string SettingKey { get; set; }

		/// <summary>
		/// The source has a primary company that cannot be deselected.
		/// </summary>
		public bool HasPrimaryCompany { get; set; }

		/// <summary>
		/// The source has a source parameter describing one or more companies that the entered credentials can access.
		/// </summary>
		public bool HasCompanySourceParameters { get; set; }
	}
}
