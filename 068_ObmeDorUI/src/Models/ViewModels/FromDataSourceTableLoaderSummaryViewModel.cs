/*
 * Adds table choices to the data source loader summary: a primary source table, whether additional
 * data sources contribute tables, and either all other tables or an explicit list. It keeps its
 * own reference to the typed loader info because the base class stores only the general type.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.UI.Models.Loader;
using ObmeDor.UI.Resources;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Models.ViewModels
{
	[UsedInTypeScript]
	public class FromDataSourceTableLoaderSummaryViewModel : FromDataSourceLoaderSummaryViewModel
	{
		FromDataSourceTableLoaderInfo loaderInfo;

		public FromDataSourceTableLoaderSummaryViewModel(FromDataSourceTableLoaderInfo loaderInfo)
			: base(loaderInfo)
		{
			this.loaderInfo = loaderInfo;
		}

		public SourceTableReferenceViewModel? PrimarySourceTable => 
			loaderInfo.TableId.Safe(id => new SourceTableReferenceViewModel(id));

		public bool IncludeTablesFromAdditionalDataSources => loaderInfo.IncludeTablesFromAdditionalDataSources;

		public bool AdditionalSourceTablesAllOtherTablesSelected => loaderInfo.AdditionalSourceTablesAllOtherTablesSelected;

		/// <summary>
		/// Built anew on each read, with one view model per explicitly selected table id.
		/// </summary>
		public IEnumerable<SourceTableReferenceViewModel> AdditionalSourceTables => 
			loaderInfo.AdditionalSourceTablesExplicitTableSelection.Select(id => new SourceTableReferenceViewModel(id));

		public override LoaderType LoaderType => LoaderType.FromDataSourceTableLoader;
	}
}
