/*
 * Pairs an OData EDM model with a name mapping. Both are fixed at construction and exposed
 * read-only.
 */
using Microsoft.OData.Edm;

namespace ObmeDor.UI.OData
{
	public class MappedEdmModel
	{
		public MappedEdmModel(IEdmModel model, IEdmModelMapping mapping)
		{
			Model = model;
			Mapping = mapping;
		}

		public IEdmModel Model { get; }
		public IEdmModelMapping Mapping { get; }
	}
}
