/*
 * Pairs an EDM model with the IEdmModelMapping that translates its names; both are set once at
 * construction.
 */
using Microsoft.OData.Edm;
using Pelvazo.Web.Core.OData;

namespace Pelvazo.Web.Core.OData {
	public class MappedEdmModel {
        public MappedEdmModel(IEdmModel model, IEdmModelMapping mapping) {
            Model = model;
            Mapping = mapping;
        }

        public IEdmModel Model { get; }
        public IEdmModelMapping Mapping { get; }
    }
}
