/*
 * Undoable command that changes one shape file mapping, found by ShapeFileResourceId in the shared
 * collection, to the given location property and auto-mapped flag. Execute saves the mapping's
 * current pair before overwriting it, and Revert writes that saved pair back. When the collection
 * returns no mapping for the id, neither method changes anything.
 */
using GarmeFen.Resources.Shapes;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Commands;

namespace GarmeFen.Presentation.Charts.Commands
{
	public class ChangeShapeMappingCommand : ICommand
	{
		private readonly ShapeFileMappingCollection _shapes;

		/// <summary>
		/// Filled only by Execute, so Revert restores the values captured by the most recent
		/// Execute.
		/// </summary>
		private string _previousLocationProperty;
		private bool _previousIsAutoMapped;

		public ChangeShapeMappingCommand(ShapeFileMappingCollection shapes)
		{
			_shapes = shapes; 
		}

		public System.Guid ShapeFileResourceId
		{
			get; 
			set; 
		}

		public string LocationProperty
		{
			get; 
			set; 
		}

		public bool IsAutoMapped
		{
			get; 
			set; 
		}

		public void Execute()
		{
			var shapeFileMapping = _shapes.Get(ShapeFileResourceId);
			// The old values are saved inside this check, so a missing mapping leaves the saved
			// pair unchanged.
			if (shapeFileMapping != null)
			{
				_previousLocationProperty = shapeFileMapping.LocationProperty;
				_previousIsAutoMapped = shapeFileMapping.IsAutoMapped;

				shapeFileMapping.LocationProperty = LocationProperty;
				shapeFileMapping.IsAutoMapped = IsAutoMapped;
			}
		}

		public void Revert()
		{
			// The mapping is looked up again rather than cached, so it is read from the collection
			// as it stands at undo time.
			var shapeFileMapping = _shapes.Get(ShapeFileResourceId);
			if (shapeFileMapping != null)
			{
				shapeFileMapping.LocationProperty = _previousLocationProperty;
				shapeFileMapping.IsAutoMapped = _previousIsAutoMapped;
			}
		}
	}
}
