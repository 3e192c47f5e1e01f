using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Models
{
	/// <summary>
	/// Defines actions performed by job that refreshes virtual companies
	/// </summary>
	[LocalizableEnum(typeof(RefreshVirtualCompaniesJobCodeText))]
	[JavaScriptEnum("ObmeDor.DataSource.DynamicsAx.Smart.Models")]
	public enum RefreshVirtualCompaniesJobCode
	{
		/// <summary>
		/// Refresh virtual companies
		/// </summary>
		RefreshVirtualCompanies,
		
		/// <summary>
		/// Refresh table collections
		/// </summary>
		RefreshTableCollections,
		
		/// <summary>
		/// Reconfigure pipelines
		/// </summary>
		ReconfigurePipelines
	}
}
