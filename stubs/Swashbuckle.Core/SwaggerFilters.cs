// Stand-in for Swashbuckle.Core's filter hooks and ApiDescription helper (Swashbuckle.Swagger; not served): the three
// filter interfaces the portal's filters implement, and RelativePathSansQueryString, which FeatureSwitchedApiFilter
// uses to find an action's path in the document.
using System;
using System.Web.Http.Description;

namespace Swashbuckle.Swagger
{
    public interface IOperationFilter
    {
        void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription);
    }

    public interface ISchemaFilter
    {
        void Apply(Schema schema, SchemaRegistry schemaRegistry, Type type);
    }

    public interface IDocumentFilter
    {
        void Apply(SwaggerDocument swaggerDoc, SchemaRegistry schemaRegistry, IApiExplorer apiExplorer);
    }

    public static class ApiDescriptionExtensions
    {
        /// <summary>The action's relative path without its query part ("api/x?y={y}" gives "api/x").</summary>
        public static string RelativePathSansQueryString(this ApiDescription apiDescription) =>
            apiDescription.RelativePath.Split('?')[0];
    }
}
