/*
 * Builds the schema from the service provider, taking the query root from the container and adding
 * the concrete object types.
 */
using GraphQL;
using GraphQL.Types;

namespace ObmeDor.UI.Controllers.GraphQL
{
    public class BIAppSchema : Schema
    {
        public BIAppSchema(IServiceProvider resolver) : base(resolver)
        {
            Query = (BIAppQuery)resolver.GetService(typeof(BIAppQuery));
            // Model and pipeline types are reached only through the Resource interface, so they
            // must be registered to appear in the schema.
            RegisterType(typeof(ModelGraphType));
            RegisterType(typeof(Pipeline.PipelineGraphType));
        }

    }
}
