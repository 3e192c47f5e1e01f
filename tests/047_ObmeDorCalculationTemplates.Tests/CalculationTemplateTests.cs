/*
 * Exercises calculation templates: rendering a template with {{ }} placeholders and {% %} tags
 * against nested TemplateVariables through CalculationTemplateRenderer, and turning metadata JSON
 * into a model through a deserializer that checks the JSON against a schema and its keys against
 * resources from CalculationTemplateTextProvider. Deserializer wires these pieces the same way for
 * each test. Rendering tests are skipped on the Mono runtime before TemplateVariables is used. The
 * last test shows that an id with no embedded resources gives null from every lookup instead of
 * throwing.
 */
using System;
using System.Linq;
using ObmeDor.CalculationTemplates.Metadata;
using ObmeDor.CalculationTemplates.Metadata.Settings;
using Pelvazo.Collections;
using Xunit;

namespace ObmeDor.CalculationTemplates.Tests
{
    public class CalculationTemplateTests
    {
        /// <summary>
        /// Builds a new deserializer per call: MCalculationTemplateMetadataModelDeserializer reads
        /// the JSON, and the factory builds the model, checking resource keys through
        /// CalculationTemplateResourceValidator.
        /// </summary>
        private static CalculationTemplateMetadataModelDeserializer Deserializer() =>
            new(new MCalculationTemplateMetadataModelDeserializer(),
                new CalculationTemplateMetadataModelFactory(new CalculationTemplateResourceValidator(new CalculationTemplateTextProvider())));

        // Mono 6.8 can't load TemplateVariables, a Dictionary whose value type names TemplateVariables
        // itself ("Recursive type definition detected"); .NET Framework loads it.
        private const string MonoCannotLoadTemplateVariables = "Mono 6.8 cannot load the self-referencing TemplateVariables type; run on .NET Framework";

        [SkippableFact]
        public void A_template_renders_with_its_variables_nested_and_repeated()
        {
            // Type.GetType("Mono.Runtime") returns a type only on Mono, so the skip happens there
            // before anything touches TemplateVariables.
            Skip.If(Type.GetType("Mono.Runtime") != null, MonoCannotLoadTemplateVariables);
            // TemplateVariables is first touched in its own method, after the skip.
            Render();

            static void Render()
            {
                // offset.value reads the nested variables, and the loop over partitions writes ",
                // " after every item except the last, which turns the two partitions into
                // "[Customer], [Year]".
                var template = new CalculationTemplate(new CalculationTemplateId("AnaLag"),
                    "LAG({{ column }}, {{ offset.value }}) OVER (PARTITION BY {% for p in partitions %}{{ p.column }}{% unless forloop.last %}, {% endunless %}{% endfor %})");
                var variables = new TemplateVariables
                {
                    ["column"] = "[Amount]",
                    ["offset"] = new TemplateVariables { ["value"] = "2" },
                    ["partitions"] = new[] { new TemplateVariables { ["column"] = "[Customer]" }, new TemplateVariables { ["column"] = "[Year]" } }
                };

                var sql = new CalculationTemplateRenderer().Render(template, variables);

                Assert.Equal("LAG([Amount], 2) OVER (PARTITION BY [Customer], [Year])", sql);
            }
        }

        [SkippableFact]
        public void A_broken_template_fails_with_the_template_id_and_no_partial_text()
        {
            Skip.If(Type.GetType("Mono.Runtime") != null, MonoCannotLoadTemplateVariables);
            // The {% if %} tag has no condition, so rendering fails, and the exception message
            // must name the template id "Broken".
            var template = new CalculationTemplate(new CalculationTemplateId("Broken"), "SUM({{ column }}) {% if %}");

            var error = Assert.Throws<RenderingCalculationTemplateException>(
                () => new CalculationTemplateRenderer().Render(template, new TemplateVariables { ["column"] = "[A]" }));
            Assert.Contains("Broken", error.Message);
        }

        [Fact]
        public void Metadata_json_is_checked_against_the_schema_and_resources_and_built_into_settings()
        {
            // Holds one setting of each type, Column, Expression, Parameter, Enum and Array, the
            // array carrying one nested item setting.
            const string json = @"{
              ""NameLabelKey"": ""AnaLag"", ""TooltipKey"": ""AnaLag"", ""Analytical"": true,
              ""Settings"": [
                { ""Type"": ""Column"", ""Key"": ""column"", ""LabelKey"": ""AnaLag"", ""TooltipKey"": ""AnaLag_Column"", ""IncludeInJoin"": true },
                { ""Type"": ""Expression"", ""Key"": ""offset"", ""LabelKey"": ""AnaLag_Offset"", ""PlaceholderLabelKey"": ""AnaLag_Offset_Placeholder"", ""DefaultValue"": ""1"" },
                { ""Type"": ""Parameter"", ""Key"": ""parameter"" },
                { ""Type"": ""Enum"", ""Key"": ""mode"", ""DefaultValue"": ""b"", ""Values"": [ { ""Value"": ""a"", ""LabelKey"": ""Average"" }, { ""Value"": ""b"", ""LabelKey"": ""Concat"" } ] },
                { ""Type"": ""Array"", ""Key"": ""columns"", ""AddItemLabelKey"": ""Concat_Column_Add"", ""MinimumArrayLength"": 2,
                  ""Items"": [ { ""Type"": ""Column"", ""Key"": ""item"" } ] }
              ],
              ""CteQuery"": { ""Queries"": [ { ""QueryScript"": ""AnaLagCte"", ""JoinTemplate"": ""AnaLagJoin"" } ], ""Tokens"": [ ""@Offset"" ] }
            }";

            var model = Deserializer().Deserialize(json);

            Assert.Equal("AnaLag", model.NameLabelKey);
            // The JSON gives no GroupLabelKey, so the model holds it as an empty Maybe.
            Assert.False(model.GroupLabelKey.HasValue);
            Assert.True(model.Analytical);
            Assert.Equal("AnaLagJoin", model.CteQuery.Value.Queries.Single().JoinTemplate);
            // Match takes one function per setting kind in the order expression, parameter,
            // column, enum, array, while the results keep the JSON order; the array gives
            // "array:2:item" from MinimumArrayLength 2 and the key of its single item.
            var kinds = model.Settings.Select(s => s.Match(e => "expression:" + e.DefaultValue.Value, p => "parameter", c => "column:" + c.IncludeInJoin,
                    e => "enum:" + e.DefaultValue, a => "array:" + a.MinimumArrayLength + ":" + a.ItemSettings.Single().Key))
                .ToArray();
            Assert.Equal(new[] { "column:True", "expression:1", "parameter", "enum:b", "array:2:item" }, kinds);
            // TooltipKey is optional per setting; only the first setting gives one.
            Assert.Equal("AnaLag_Column", model.Settings[0].TooltipKey.Value);
        }

        [Fact]
        public void Metadata_that_breaks_the_schema_or_names_missing_resources_is_rejected()
        {
            // Two violations, the unknown type Formula and a Column with no Key, are both
            // collected into Errors rather than stopping at the first.
            var schemaError = Assert.Throws<InvalidCalculationTemplateSchemaException>(() => Deserializer().Deserialize(
                @"{ ""NameLabelKey"": ""AnaLag"", ""Settings"": [ { ""Type"": ""Formula"", ""Key"": ""x"" }, { ""Type"": ""Column"" } ] }"));
            Assert.Equal(2, schemaError.Errors.Count);

            // The enum's default "c" is not among its values, so the model is rejected and the
            // message names the setting.
            Assert.Contains("Could not find default value for setting 'mode'", Assert.Throws<CalculationTemplateMetadataException>(() => Deserializer().Deserialize(
                @"{ ""NameLabelKey"": ""AnaLag"", ""Settings"": [ { ""Type"": ""Enum"", ""Key"": ""mode"", ""DefaultValue"": ""c"", ""Values"": [ { ""Value"": ""a"", ""LabelKey"": ""Average"" } ] } ] }")).Message);

            // NameLabelKey must exist as a label resource; an unknown key is rejected with a
            // message naming it.
            Assert.Contains("Missing label resource with key 'NoSuchLabel'", Assert.Throws<CalculationTemplateMetadataException>(() => Deserializer().Deserialize(
                @"{ ""NameLabelKey"": ""NoSuchLabel"", ""Settings"": [] }")).Message);

            // A tooltip needs its _Title and _Text resources; "AnaLag_Default_Placeholder" is a label only.
            Assert.Contains("Missing tooltip resource with key 'AnaLag_Default_Placeholder_Title'", Assert.Throws<CalculationTemplateMetadataException>(() => Deserializer().Deserialize(
                @"{ ""NameLabelKey"": ""AnaLag"", ""TooltipKey"": ""AnaLag_Default_Placeholder"", ""Settings"": [] }")).Message);
        }

        [Fact]
        public void A_template_id_without_embedded_resources_has_no_template_or_metadata()
        {
            // An unknown id gives null from all three lookups, including the CTE query at index 0.
            var templates = new CalculationTemplates(Deserializer());
            var id = new CalculationTemplateId("NoSuchTemplate");

            Assert.Null(templates.GetTemplate(id));
            Assert.Null(templates.GetMetadata(id));
            Assert.Null(templates.GetCteQuery(id, 0));
        }
    }
}
