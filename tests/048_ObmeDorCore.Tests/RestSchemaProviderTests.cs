/*
 * Checks how RestSchemaProvider turns REST step settings into a result table schema and its input
 * and output mappings, for two endpoint kinds. Each test builds settings with the Settings helper.
 * It then asks the one static provider for mapped inputs, the result table schema or mapped
 * outputs, and compares the column names it gets back. The assertions show that inputs and outputs
 * are named by position. The step side keeps the columns and keys that were configured.
 */
using System;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest;
using ObmeDor.Core.Relational;
using Xunit;

namespace ObmeDor.Core.Tests
{
    public class RestSchemaProviderTests
    {
        private static readonly IRestSchemaProvider Provider = new RestSchemaProvider();

        /// <summary>
        /// Uses the one name as id, display name and database name, so an assertion can read the
        /// name back from DatabaseName.
        /// </summary>
        private static ILocalColumnReference Column(string name) =>
            new LocalColumnReference(new ColumnId(name), new DisplayName(name), new DatabaseName(name));

        /// <summary>
        /// Starts from RestSettings.New() and changes only the endpoint type. A null configuration
        /// argument keeps the one New() made. The with-expression copies the record, so every other
        /// setting stays at its default.
        /// </summary>
        private static RestSettings Settings(RestEndpointType type, OpenAIConfiguration openAI = null, CustomRestConfiguration custom = null)
        {
            var settings = RestSettings.New();
            return settings with
            {
                RestEndpointType = type,
                OpenAIConfiguration = openAI ?? settings.OpenAIConfiguration,
                CustomRestConfiguration = custom ?? settings.CustomRestConfiguration,
            };
        }

        /// <summary>
        /// An advanced language-model query sends each parameter column as its own input, in order; the
        /// answer is the one text output mapped to the step's response column.
        /// </summary>
        [Fact]
        public void An_advanced_language_model_query_maps_each_parameter_column_to_its_own_input()
        {
            var openAI = OpenAIConfiguration.New();
            // Nested with-expressions replace only the query type and the advanced query, and keep
            // the rest of the new configuration.
            openAI = openAI with
            {
                Query = openAI.Query with
                {
                    QueryType = OpenAIQueryType.Advanced,
                    AdvancedQuery = new OpenAIAdvancedQuery("system", "query", new[] { Column("City"), Column("Country") }),
                },
            };
            var settings = Settings(RestEndpointType.OpenAI, openAI: openAI);

            var inputs = Provider.GetMappedInputs(settings);
            var schema = Provider.GetResultTableSchema(settings);

            // Input names follow list position, so City, which is listed first, pairs with
            // parameter_0. The step side keeps the column's database name.
            Assert.Equal(new[] { "parameter_0:City", "parameter_1:Country" },
                inputs.Select(i => i.ResultInputColumn.Name + ":" + (string)i.StepInputColumn.DatabaseName));
            Assert.Equal(new[] { "parameter_0", "parameter_1" }, schema.Inputs.Select(i => i.Name));
            // Assert.Single also fails if more than one output is mapped, so the advanced query
            // must yield exactly the one response column.
            Assert.Equal("response", Assert.Single(Provider.GetMappedOutputs(settings)).ResultOutputColumn.Name);
        }

        /// <summary>
        /// A custom endpoint's literal query parameters are sent as they are: only the column-bound one
        /// becomes an input (by its key); each response column is an output of its own data type.
        /// </summary>
        [Fact]
        public void A_custom_endpoint_takes_inputs_from_column_parameters_only()
        {
            var custom = CustomRestConfiguration.New() with
            {
                QueryParameters = new[]
                {
                    new CustomQueryParameter("format", new QueryLiteralValue("json")),
                    new CustomQueryParameter("q", new QueryColumnValue(Column("Address"))),
                },
                ResponseOutputColumns = new[]
                {
                    new ResponseConfiguration(RestOutputColumnConfiguration.Default(new RestResultOutput("a", StringDataType.Default)), "$.name", StringDataType.Default),
                    new ResponseConfiguration(RestOutputColumnConfiguration.Default(new RestResultOutput("b", new NumericDataType())), "$.score", new NumericDataType()),
                },
            };
            var settings = Settings(RestEndpointType.Custom, custom: custom);

            var schema = Provider.GetResultTableSchema(settings);

            // The literal format=json parameter adds no input. Only q, which is bound to the
            // Address column, does, and its input takes the parameter key rather than the column
            // name.
            Assert.Equal("q", Assert.Single(schema.Inputs).Name);
            // Outputs are named output_0 and output_1 by position, not by their configured names a
            // and b or their JSON paths.
            Assert.Equal(new[] { "output_0", "output_1" }, schema.Outputs.Select(o => o.Name));
            // The second output keeps the NumericDataType of its response configuration, so types
            // follow the configuration order.
            Assert.IsType<NumericDataType>(schema.Outputs[1].DataType);
        }
    }
}
