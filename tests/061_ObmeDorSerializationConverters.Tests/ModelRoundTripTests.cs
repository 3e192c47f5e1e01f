/*
 * Round-trips a model and two pipelines through the converters that Autofac registers by attribute
 * scanning. The serialization models are written to JSON and read back in between, and both the
 * saved form and the domain values are checked. The orders pipeline holds a cube relationship to
 * customers, which brings in the pipeline reference converter. One test class stands for both
 * pipeline and data source references. Each object is converted to its serialization model,
 * reloaded through JSON with type names, converted back and converted again, so the two saved
 * forms can be compared as JSON.
 */
using System;
using Autofac;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Moq;
using Newtonsoft.Json;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Indexes;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using ObmeDor.Serialization.Converters.Core;
using ObmeDor.Serialization.Converters.DataSources;
using ObmeDor.SerializationModel;
using Pelvazo.DataSource.Api.Common.Schema;
using Xunit;

namespace ObmeDor.Serialization.Converters.Tests
{
    // A model with a data source, two pipelines loading its tables and a relationship from one pipeline to the
    // other, saved through the registered converters (008 + 061, as the program registers them) and read back.
    public class ModelRoundTripTests
    {
        [Fact]
        public void Model_pipelines_and_relationship_read_back_equal()
        {
            // Set by the program at start: saved passwords are encrypted with it.
            Pelvazo.Cryptography.EncryptionSettingsProvider.KeyProvider = new Pelvazo.Cryptography.BasicKeyProvider("test key");
            var container = Converters();
            var models = container.Resolve<IModelConverter>();
            var pipelines = container.Resolve<IPipelineConverter>();

            // One reference, shared by both loaders as their data source.
            var dataSource = new Reference { Id = DomainObjectId.New(), ResourceId = Guid.NewGuid(), Name = "ERP" };
            var customers = new PipelineState(Name("Customers"),
                new FromDataSourceTableLoaderState(dataSource, new VirtualTableId("dbo", "Customer"), AdditionalTablesSelection.Empty, SourceLoadType.FullRefresh));
            var orders = new PipelineState(Name("Orders"),
                new FromDataSourceTableLoaderState(dataSource, new VirtualTableId("dbo", "Order"), AdditionalTablesSelection.Empty, SourceLoadType.Incremental));
            // The relationship target carries the customers pipeline's domain id; its resource id
            // is arbitrary.
            var toCustomers = new Reference { Id = customers.Id, ResourceId = Guid.NewGuid(), Name = "Customers" };
            orders.CubeRelationshipsState.AddCubeRelationship(new CubeRelationshipState(toCustomers, new LocalizableString("Customer")));
            var model = new ModelState(new ModelName(new LocalizableString("Sales"), new DatabaseName("Sales"), true));

            var savedModel = models.ToSerializationModel(model);
            var savedCustomers = pipelines.ToSerializationModel(customers);
            var savedOrders = pipelines.ToSerializationModel(orders);
            // Each saved form goes through JSON before it is converted back, as a stored resource
            // would.
            var loadedModel = models.ToDomainModel(Reload(savedModel));
            var loadedCustomers = pipelines.ToDomainModel(Reload(savedCustomers));
            var loadedOrders = pipelines.ToDomainModel(Reload(savedOrders));

            // The reporting user's password is saved encrypted with a new salt each time.
            Assert.Equal(Unsalted(savedModel), Unsalted(models.ToSerializationModel(loadedModel)));
            // The password is compared in domain form because the two saved ciphertexts differ;
            // this checks that loading restores the original.
            Assert.Equal(model.ODataUserCredentials.Password, loadedModel.ODataUserCredentials.Password);
            // The pipeline forms are compared whole, with no password removed.
            Assert.Equal(Json(savedCustomers), Json(pipelines.ToSerializationModel(loadedCustomers)));
            Assert.Equal(Json(savedOrders), Json(pipelines.ToSerializationModel(loadedOrders)));

            Assert.Equal(model.Id, loadedModel.Id);
            Assert.Equal(orders.Id, ((IHasDomainId)loadedOrders).Id);
            var loader = Assert.IsAssignableFrom<IFromDataSourceTableLoaderState>(loadedOrders.Loader);
            Assert.Equal(dataSource.Id, loader.DataSource.Id);
            Assert.Equal(new VirtualTableId("dbo", "Order"), loader.PrimarySourceTable);
            Assert.Equal(SourceLoadType.Incremental, loader.SourceLoadType);
            // Only orders holds the relationship, and it reads back pointing at the customers
            // pipeline's domain id.
            var relationship = Assert.Single(loadedOrders.CubeRelationshipsState.CubeRelationshipStates);
            Assert.Equal(customers.Id, relationship.PrimaryKeyReferenceState.Id);
            Assert.Empty(loadedCustomers.CubeRelationshipsState.CubeRelationshipStates);
        }

        private static IContainer Converters()
        {
            var builder = new ContainerBuilder();
            // Scans both converter assemblies for classes registered by attribute.
            builder.RegisterAttributedClasses(typeof(ColumnDataTypeConverter).Assembly, typeof(PipelineConverter).Assembly);
            // Implemented in 068 (the resource layer, not built yet); the model here holds no process script.
            builder.RegisterType<ReferenceConverter>().As<IPersistedPipelineReferenceConverter>();
            builder.RegisterType<DataSourceReferenceConverter>().As<IPersistedDataSourceReferenceConverter>();
            builder.RegisterInstance(Mock.Of<IPersistedProcessScriptReferenceConverter>());
            return builder.Build();
        }

        private static PipelineName Name(string name) => new(new LocalizableString(name), new DatabaseName(name), true);

        /// <summary>
        /// TypeNameHandling.Auto writes $type wherever the runtime type differs from the declared
        /// one, so members typed by interface deserialize to their concrete classes.
        /// </summary>
        private static readonly JsonSerializerSettings Settings = new() { TypeNameHandling = TypeNameHandling.Auto };

        private static string Json(object value) => JsonConvert.SerializeObject(value, Settings);

        /// <summary>
        /// Removes every Password property and its value from the JSON, so two saves that differ
        /// only in salt compare equal.
        /// </summary>
        private static string Unsalted(object value) =>
            System.Text.RegularExpressions.Regex.Replace(Json(value), "\"Password\":\"[^\"]*\"", "");

        // As a resource is stored: written as JSON and read back.
        private static T Reload<T>(T value) => JsonConvert.DeserializeObject<T>(Json(value), Settings);

        /// <summary>
        /// Test reference used for both pipeline and data source references. The domain Id and the
        /// resource id are kept apart, and the resource pointer interface exposes ResourceId as its
        /// Id.
        /// </summary>
        private class Reference : IPipelineReferenceState, IDataSourceReferenceState
        {
            public DomainObjectId Id { get; set; }
            public Guid ResourceId { get; set; }
            public string Name { get; set; }
            Guid IResourcePointer.Id => ResourceId;
            LocalizableString IResourcePointer.Name => new(Name);
            /// <summary>
            /// Redirecting to a persisted resource only replaces ResourceId.
            /// </summary>
            public void RedirectToPersistedResource(Guid persistedResourceId) => ResourceId = persistedResourceId;
            public void RedirectToResource(ResourceProperties resourceProperties) => throw new NotSupportedException();
        }

        /// <summary>
        /// Maps the test reference to and from the saved pipeline reference, keeping the domain id,
        /// resource id and name.
        /// </summary>
        private class ReferenceConverter : ReferenceTypeConverter<IPipelineReferenceState, SPipelineReference>, IPersistedPipelineReferenceConverter
        {
            protected override SPipelineReference ToSerializationModelWhenNotNull(IPipelineReferenceState d) =>
                new() { ResourceId = d.ResourceId, DomainId = (Guid)d.Id, Name = d.Name };

            protected override IPipelineReferenceState ToDomainModelWhenNotNull(SPipelineReference s) =>
                new Reference { Id = new DomainObjectId(s.DomainId), ResourceId = s.ResourceId, Name = s.Name };
        }

        /// <summary>
        /// The same mapping for data source references; loading also produces the test Reference
        /// class.
        /// </summary>
        private class DataSourceReferenceConverter : ReferenceTypeConverter<IDataSourceReferenceState, SDataSourceReference>, IPersistedDataSourceReferenceConverter
        {
            protected override SDataSourceReference ToSerializationModelWhenNotNull(IDataSourceReferenceState d) =>
                new() { ResourceId = d.ResourceId, DomainId = (Guid)d.Id, Name = d.Name };

            protected override IDataSourceReferenceState ToDomainModelWhenNotNull(SDataSourceReference s) =>
                new Reference { Id = new DomainObjectId(s.DomainId), ResourceId = s.ResourceId, Name = s.Name };
        }
    }
}
