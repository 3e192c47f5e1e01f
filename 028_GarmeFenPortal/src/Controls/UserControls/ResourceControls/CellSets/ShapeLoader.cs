/*
 * Loads a shape file resource by id and returns only the features whose key property value is in a
 * given set, paired with the resource id in a ResourceFeatureCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Shapes;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.CellSets
{
	public class ResourceFeatureCollection
	{
		public ResourceFeatureCollection(Guid resourceId, IEnumerable<Feature> features)
		{
			ResourceId = resourceId;
			Features = features;
		}

		public Guid ResourceId { get; private set; }
		public IEnumerable<Feature> Features { get; private set; }
	}

	public class ShapeLoader : IShapeLoader
	{
		public ShapeLoader(IInsecureResourceService insecureResourceService)
		{
			_insecureResourceService = insecureResourceService;
		}

		public ResourceFeatureCollection GetFeatureCollection(Guid resourceId, HashSet<string> keyPropertyValues)
		{
			// The as cast gives null both for a null result and for a resource that is not a
			// ShapeFile. Either case raises ShapeFileNotFoundException carrying the requested id.
			var shape = _insecureResourceService.GetResourceForRead(resourceId) as ShapeFile;

			if (shape == null)
			{
				throw new ShapeFileNotFoundException { ResourceId = resourceId };
			}

			// Matching uses the comparer of the set passed in. ToList materializes the matches, so
			// enumerating the result does not run the filter again.
			var filteredFeatures = shape.FeatureCollection.Features.Where(feature => keyPropertyValues.Contains(feature.Properties[shape.KeyProperty])).ToList();

			return new ResourceFeatureCollection(resourceId, filteredFeatures);
		}

		private readonly IInsecureResourceService _insecureResourceService;
	}

	public class ShapeFileNotFoundException : Exception
	{
		public Guid ResourceId { get; set; }
	}
}
