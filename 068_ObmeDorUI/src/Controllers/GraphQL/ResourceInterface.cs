/*
 * Declares the GraphQL Resource interface with the shared resource fields, which object types such
 * as Model implement and resolve themselves.
 */
using GraphQL.Types;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.GraphQL
{
    public class ResourceInterface : InterfaceGraphType<Resource>
    {
        public ResourceInterface()
        {
            Name = "Resource";
            this.AddResourceFields();
            // The object types resolve these fields; GraphQL 8 refuses resolvers on an interface's fields.
            foreach (var field in Fields)
                field.Resolver = null;
        }
    }
}
