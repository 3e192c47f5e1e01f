/*
 * Turns a warehouse schema into an OData EDM model with one entity container and, for each table,
 * one entity type and one entity set of the same name. It also adds an annotation telling clients
 * which filter functions are supported. A mapping is built alongside the model, and both are
 * returned together as a MappedEdmModel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autofac.AttributeExtensions;
using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Vocabularies;
using ObmeDor.Core.Security;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.UI.OData.MsSql;
using Pelvazo.Web.Core.OData;

namespace ObmeDor.UI.OData
{
    [SingleInstance]
    internal partial class EdmModelBuilder
    {
        /// <summary>
        /// Warehouse column types that have an EDM equivalent. DbType values absent here, such as
        /// DateTime or AnsiString, have no entry, and Time maps to the EDM TimeOfDay kind.
        /// </summary>
        private static readonly Dictionary<DbType, EdmPrimitiveTypeKind> DbToEdmTypeMappings =
            new Dictionary<DbType, EdmPrimitiveTypeKind>
                {
                    { DbType.Int64, EdmPrimitiveTypeKind.Int64 },
                    { DbType.Binary, EdmPrimitiveTypeKind.Binary },
                    { DbType.Boolean, EdmPrimitiveTypeKind.Boolean },
                    { DbType.String, EdmPrimitiveTypeKind.String },
                    { DbType.Date, EdmPrimitiveTypeKind.Date },
                    { DbType.DateTimeOffset, EdmPrimitiveTypeKind.DateTimeOffset },
                    { DbType.Decimal, EdmPrimitiveTypeKind.Decimal },
                    { DbType.Int32, EdmPrimitiveTypeKind.Int32 },
                    { DbType.Double, EdmPrimitiveTypeKind.Double },
                    { DbType.Single, EdmPrimitiveTypeKind.Single },
                    { DbType.Int16, EdmPrimitiveTypeKind.Int16 },
                    { DbType.Time, EdmPrimitiveTypeKind.TimeOfDay },
                    { DbType.Byte, EdmPrimitiveTypeKind.Byte },
                    { DbType.Guid, EdmPrimitiveTypeKind.Guid },
                };

        public MappedEdmModel BuildModel(ODataDatabaseSchema database)
        {
            var model = new EdmModel();
            var mapping = new EdmModelMapping();
            var container = new EdmEntityContainer("ns", "container");
            model.AddElement(container);

            // Capabilities vocabulary FilterFunctions term attached to the container. Its value is
            // a collection of non-nullable strings listing each name in
            // WhereClause.SupportedFunctions.
            var annotation =
                new EdmVocabularyAnnotation(
                    container,
                    new EdmTerm(
                        "Org.OData.Capabilities.V1",
                        "FilterFunctions",
                        new EdmCollectionTypeReference(
                            new EdmCollectionType(
                                new EdmPrimitiveTypeReference(
                                    EdmCoreModel.Instance.GetPrimitiveType(EdmPrimitiveTypeKind.String),
                                    isNullable: false)))),
                    new EdmCollectionExpression(
                        WhereClause.SupportedFunctions.Select(f => new EdmStringConstant(f))));

            model.AddVocabularyAnnotation(annotation);
            // CreateEntityType receives the shared mapping, so whatever it records ends up in the
            // mapping returned with the model. An empty table list gives a container with no
            // entity sets.
            foreach (var table in database.Tables)
            {
                var entityType = CreateEntityType(table, mapping);
                model.AddElement(entityType);
                container.AddEntitySet(entityType.Name, entityType);
            }

            return new MappedEdmModel(model, mapping);
        }
    }
}
