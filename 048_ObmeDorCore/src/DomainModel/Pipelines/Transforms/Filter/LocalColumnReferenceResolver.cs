/*
 * Resolves local column references against the schema given at construction. What a missing column
 * returns is decided by the reference's own Resolve.
 */
#nullable disable
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Filter
{
  public class LocalColumnReferenceResolver
  {
    private readonly IPipelineTableSchema restLocalSchema;

    public LocalColumnReferenceResolver(IPipelineTableSchema schema)
    {
      this.restLocalSchema = schema;
    }

    public IColumn Resolve(ILocalColumnReference columnReference)
    {
      return columnReference.Resolve(this.restLocalSchema);
    }
  }
}
