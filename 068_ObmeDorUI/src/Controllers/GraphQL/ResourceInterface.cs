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
        }
    }
}
