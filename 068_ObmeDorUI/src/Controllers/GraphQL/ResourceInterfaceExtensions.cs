/*
 * Extension methods that give resource graph types and resource-properties graph types a shared
 * set of fields. AddResourceInterface adds the common resource fields and then attaches
 * ResourceInterface. AddResourcePropertyFields adds the same kind of metadata to any tuple type
 * whose first item is ResourceProperties.
 */
using System;
using GraphQL.Types;
using Pelvazo.Collections;
using GarmeFen.Core.Resources;
using Pelvazo.Serialization;

namespace ObmeDor.UI.Controllers.GraphQL
{
    public static class ResourceInterfaceExtensions
    {
        public static void AddResourceFields<TResource>(this ComplexGraphType<TResource> resourceType)
            where TResource : Resource
        {
            // Each field is declared as "default" and then renamed. Id and Name are non-null;
            // Description and Notes may be null.
            resourceType.Field<NonNullGraphType<IdGraphType>, Guid>("default")
                .Name("Id")
                .Description("Resource Id")
                .Resolve(x => x.Source.Id);

            resourceType.Field<NonNullGraphType<StringGraphType>, string>("default")
                .Name("Name")
                .Description("Localized Name")
                .Resolve(x => x.Source.Name.Value);
            resourceType.Field<StringGraphType, string>("default")
                .Name("Description")
                .Resolve(x => x.Source.Description.Value);
            resourceType.Field<StringGraphType, string>("default")
                .Name("Notes")
                .Resolve(x => x.Source.Notes);
        }

        public static void AddResourceInterface<TResource>(this ObjectGraphType<TResource> resourceType)
            where TResource : Resource
        {
            // GraphQL requires an object that implements an interface to declare the interface's
            // fields itself, so the fields are added to the type as well as the interface being
            // attached.
            resourceType.AddResourceFields();
            resourceType.Interface<ResourceInterface>();
        }
    }
    
    public static class ResourcePropertiesInterfaceExtensions
    {
        public static void AddResourcePropertyFields<TSpecificProperties>(
            this ComplexGraphType<(ResourceProperties, TSpecificProperties)> propertiesType)
        {
            propertiesType.Field(x => x.Item1.Id, type: typeof(IdGraphType)).Name("Id");
            // Name.Value and Description.Value both end in Value, so each field is named
            // explicitly instead of taking its name from the expression.
            propertiesType.Field(x => x.Item1.Name.Value).Name("Name");
            propertiesType.Field(x => x.Item1.Description.Value).Name("Description");
            propertiesType.Field(x => x.Item1.Licensed).Name("Licensed");
            propertiesType.Field(x => x.Item1.Modified).Name("Modified");
            propertiesType.Field(x => x.Item1.Created).Name("Created");
            propertiesType.Field(x => x.Item1.IsReadOnly).Name("IsReadOnly");
        }
    }
}
