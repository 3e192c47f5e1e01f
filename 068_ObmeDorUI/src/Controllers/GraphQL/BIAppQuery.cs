/*
 * Exposes a GraphQL query root with one field that loads a single resource by id through the user
 * resource service. A missing resource becomes a NotFoundException instead of a null result.
 */
using GraphQL;
using GraphQL.Types;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core;

namespace ObmeDor.UI.Controllers.GraphQL
{
    public class BIAppQuery : ObjectGraphType<object>
    {
        private readonly IUserResourceService _resourceService;

        public BIAppQuery(IUserResourceService resourceService)
        {
            _resourceService = resourceService; 
            
            Name = "BIAppQuery";

            // The field is created under the name "default" and renamed to loadResource.
            // Guid.Parse throws a FormatException if the id string is not a GUID.
            Field<ResourceInterface, Resource>("default")
                .Name("loadResource")
                .Description("Load a resource")
                .Argument<NonNullGraphType<IdGraphType>>("id", "The resource id to be loaded")
                .Resolve(context => LoadResource(Guid.Parse(context.GetArgument<string>("id")))); 
        }

        private Resource LoadResource(Guid resourceId)
        {
            return _resourceService.GetResourceForRead(resourceId) ?? throw new NotFoundException();
        }
    }
}
