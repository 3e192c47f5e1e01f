using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.UI.Models
{
    /// <summary>
    /// Responsible for providing the lookup relationships between a pipeline and a reference
    /// pipeline schema. E.g. if BookPipeline looks up Customer based on CustomerId in a
    /// ReferenceSchema of Pipeline path Customer[?customerId=CustomerId] this returns a
    /// pair of relationship info of Books.PK -> Customer.PK and Books.CustomerId -> Customer.PK
    /// </summary>
    public interface ILookupRelationshipsProvider
    {
        /// <summary>
        /// One lookup can yield several relationships, as in the example above.
        /// </summary>
        IReadOnlyList<LookupRelationship> GetLookupRelationships(IPipeline pipeline, IPipelineTableSchema referenceSchema);
    }
}
