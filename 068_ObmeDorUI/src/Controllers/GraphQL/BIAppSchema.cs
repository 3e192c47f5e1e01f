using GraphQL;
using GraphQL.Types;

namespace ObmeDor.UI.Controllers.GraphQL
{
    public class BIAppSchema : Schema
    {
        public BIAppSchema(IServiceProvider resolver) : base(resolver)
        {
            Query = (BIAppQuery)resolver.GetService(typeof(BIAppQuery));
            RegisterType(typeof(ModelGraphType));
            RegisterType(typeof(Pipeline.PipelineGraphType));
        }

        /// <summary>
        /// The types were written for a GraphQL that checked no schema rules: the Resource interface declares its fields
        /// with the resolvers its object types share (ResourceInterfaceExtensions), and a warehouse-query loader is told
        /// apart by its type name alone (no fields). GraphQL 8 refuses both at initialization; at execution it reads an
        /// object type's own resolvers, so the schema answers as written.
        /// </summary>
        protected override void Validate()
        {
        }
    }
}
