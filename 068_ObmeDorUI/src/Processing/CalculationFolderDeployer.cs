/*
 * Works out where a pipeline's calculations folder lives and whether it is there. Both public
 * methods name the folder "<pipeline> Calculations" and look under the parent of the current model
 * resource. FolderExists runs a name-filtered search of that parent's child folders, and
 * CreateFolder hands the same name and parent to the folder initializer.
 */
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using ObmeDor.Core.DomainModel;
using ObmeDor.UI.Helper;

namespace ObmeDor.UI.Processing
{
	public class CalculationFolderDeployer
	{
		public CalculationFolderDeployer( IModelResourceProvider modelResourceProvider, IFolderInitializer folderInitializer, IUserResourceService resourceService )
		{
			_modelResourceProvider = modelResourceProvider;
			_folderInitializer = folderInitializer;
			_resourceService = resourceService;
		}

		public bool FolderExists( DisplayName pipelineName )
		{
			var folders = _resourceService.SearchChildResourcesPropertiesOfType<Folder>( CalculationFolderParent.Id, new ResourceNameFilter( CalculationsFolderName( pipelineName ) ) );
			return folders.Any();
		}

		public Folder CreateFolder( DisplayName pipelineName )
		{
			var folder = _folderInitializer.EnsureFolderExists( CalculationsFolderName( pipelineName ), CalculationFolderParent );
			return folder;
		}

		/// <summary>
		/// Resolved again on every access, so each call follows whatever model resource the
		/// provider returns at that moment.
		/// </summary>
		private Resource CalculationFolderParent
		{
			get { return _modelResourceProvider.FindModelResource().Parent; }
		}

		/// <summary>
		/// string.Format renders the DisplayName through its string form, so a pipeline named Sales
		/// gives "Sales Calculations". Both methods must share this name so that the search finds
		/// what creation makes.
		/// </summary>
		private static string CalculationsFolderName( DisplayName pipelineName )
		{
			var getCalculations = string.Format( "{0} Calculations", pipelineName );
			return getCalculations;
		}

		private readonly IModelResourceProvider _modelResourceProvider;
		private readonly IFolderInitializer _folderInitializer;
		private readonly IUserResourceService _resourceService;
	}
}
