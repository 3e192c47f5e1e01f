/*
 * Handles tabs on a cell set's shapes placeholder through the generic handler, with
 * ShapeFileMapping as the tab model and ShapeFile as the only accepted resource.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Shapes;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls
{
	public class ShapesPlaceholderTabHandler : ResourcePlaceholderTabHandler<CellSetResource, ShapeFile, ShapeFileMapping>
	{
		public ShapesPlaceholderTabHandler(IResourcePlaceholderTabRenderer resourcePlaceholderTabRenderer) : base(resourcePlaceholderTabRenderer)
		{ }

		protected override string ResourceIsAlreadyOnPlaceholderMessage
		{
			get { return CellSetText.Error_ResourceIsAlreadyOnPlaceholder; }
		}

		protected override string InvalidResourceTypeMessage
		{
			get { return CellSetText.Error_PlaceholderIsForShapesOnly; }
		}

		protected override IList<ShapeFileMapping> GetTabModels(CellSetResource resource)
		{
			// Tab edits insert into and remove from this list of shape mappings.
			return resource.Shapes;
		}

		protected override ResourceReference<ShapeFile> GetTabResourceReference(ShapeFileMapping tabModel)
		{
			return tabModel.Resource;
		}

		/// <summary>
		/// The cast relies on ResourceDrop having already rejected any dropped resource that is not
		/// a ShapeFile.
		/// </summary>
		protected override ShapeFileMapping CreateNewModel(Resource resource)
		{
			return new ShapeFileMapping
			{
				Resource = new ResourceReference<ShapeFile>((ShapeFile)resource)
			};
		}

		protected override bool CanBeDropped(Resource resource)
		{
			return resource is ShapeFile;
		}

		protected override IEnumerable<KeyValuePair<string, object>> OnStateChangedActions
		{
			// After the base actions, which mark the page unsaved, each successful change also
			// sends UpdateViewAction.
			get { return base.OnStateChangedActions.Concat(new[] { new KeyValuePair<string, object>(ClientAction.UpdateViewAction, null) }); }
		}
	}
}
