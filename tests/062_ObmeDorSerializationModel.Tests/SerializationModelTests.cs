using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pelvazo.Cryptography;
using Xunit;

namespace ObmeDor.SerializationModel.Tests
{
    public class SerializationModelTests
    {
        // Resources are stored with the type of every object and list, as the upgraders write them.
        private static readonly JsonSerializerSettings Settings = new() { TypeNameHandling = TypeNameHandling.All };

        private static SLocalizableString Text(string value) =>
            new() { Differentiator = Guid.NewGuid(), Translations = { new STranslation { Culture = "default", Value = value } } };

        private static T RoundTrip<T>(T value, out string json)
        {
            json = JsonConvert.SerializeObject(value, Settings);
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        [Fact]
        public void A_pipeline_is_written_and_read_back_with_its_steps_and_relationships()
        {
            var relationshipId = Guid.NewGuid();
            var pipeline = new SPipeline
            {
                Name = new SPipelineName { Display = Text("Sales"), Database = "Sales", ShouldUseDisplayForDatabase = true },
                Steps =
                {
                    new SInitialMappingStep { Name = "Initial", ColumnMapping = new SColumnMapping { Options = new List<SColumnUpdateOptionsMapping> { new() { ColumnId = new SColumnId { Value = "c1" }, Options = new SColumnUpdateOptions { DisplayName = "Amount" } } } } },
                    new SHistoryStep { Name = "History", HistoryTableId = "Sales_History", HistoryReportingSettings = new SHistoryReportingSettings { ReportingFormat = SHistoryReportingFormat.Snapshotting, SnapshotDateColumnSettings = new SHistorySnapshotDateColumnSettings { ColumnId = new SColumnId { Value = "d1" } } } },
                    new SRestStep { Name = "Rest", RestSettings = new SRestSettings { CustomRestConfiguration = new SCustomRestConfiguration { Url = "http://localhost/api", Headers = { new SCustomHeader("Accept", "application/json") }, QueryParameters = { new SCustomQueryParameter("q", SQueryValueType.Literal, "x", null) } } } }
                },
                FlexibleRelationships = { new SFlexibleRelationship { Id = relationshipId, Name = Text("Customer"), DetectionScore = 0.5 } }
            };

            var back = RoundTrip(pipeline, out var json);

            Assert.Contains("\"ObmeDor.SerializationModel.SInitialMappingStep, ObmeDor.SerializationModel\"", json);
            Assert.Equal("Sales", back.Name.Display.Translations.Single().Value);
            var initial = Assert.IsType<SInitialMappingStep>(back.Steps[0]);
            Assert.Equal("Amount", initial.ColumnMapping.Options.Single().Options.DisplayName);
            var history = Assert.IsType<SHistoryStep>(back.Steps[1]);
            Assert.Equal("d1", history.HistoryReportingSettings.SnapshotDateColumnSettings.ColumnId.Value);
            var rest = Assert.IsType<SRestStep>(back.Steps[2]).RestSettings.CustomRestConfiguration;
            Assert.Equal(("Accept", "application/json"), (rest.Headers.Single().Key, rest.Headers.Single().Value));
            Assert.Equal(("q", SQueryValueType.Literal, "x"), (rest.QueryParameters.Single().Key, rest.QueryParameters.Single().Type, rest.QueryParameters.Single().Literal));
            Assert.Equal(relationshipId, back.FlexibleRelationships.Single().Id);
        }

        [Fact]
        public void A_localizable_string_in_the_form_the_upgraders_write_is_read()
        {
            const string json = @"{ ""$type"": ""ObmeDor.SerializationModel.SLocalizableString, ObmeDor.SerializationModel"",
                ""Differentiator"": ""6d3c3d4e-2f5a-4c39-9a43-5b0e8e1d7a10"",
                ""Translations"": { ""$type"": ""System.Collections.Generic.List`1[[ObmeDor.SerializationModel.STranslation, ObmeDor.SerializationModel]], mscorlib"",
                    ""$values"": [ { ""$type"": ""ObmeDor.SerializationModel.STranslation, ObmeDor.SerializationModel"", ""Culture"": ""default"", ""Value"": ""Orders"" } ] } }";

            var text = JsonConvert.DeserializeObject<SLocalizableString>(json, Settings);

            Assert.Equal(new Guid("6d3c3d4e-2f5a-4c39-9a43-5b0e8e1d7a10"), text.Differentiator);
            Assert.Equal(("default", "Orders"), (text.Translations.Single().Culture, text.Translations.Single().Value));
        }

        [Fact]
        public void Passwords_are_stored_encrypted_and_read_back_only_with_the_same_key()
        {
            EncryptionSettingsProvider.KeyProvider = new BasicKeyProvider("first key");
            var credentials = new SODataUserCredentials { Password = "s3cret!" };

            var back = RoundTrip(credentials, out var json);

            Assert.DoesNotContain("s3cret!", json);
            Assert.Contains("\"Password\"", json);
            Assert.Equal("s3cret!", back.Password);

            // A connection without a password is written and read as null.
            Assert.Null(RoundTrip(new SAnalysisServicesConnectionInfo { Server = "localhost" }, out _).Password);

            EncryptionSettingsProvider.KeyProvider = new BasicKeyProvider("other key");
            Assert.ThrowsAny<Exception>(() => JsonConvert.DeserializeObject<SODataUserCredentials>(json, Settings));
        }

        [Fact]
        public void Variants_dispatch_to_their_own_handler()
        {
            // The initial mapping step is a mapping step, yet it reaches the initial mapping handler.
            string Kind(SStep step) => step.Match(_ => "initialMapping", _ => "initialPassThrough", _ => "mapping", _ => "sql", _ => "union",
                _ => "aggregate", _ => "unpivot", _ => "history", _ => "cdm", _ => "classification", _ => "rest", _ => "forecasting");
            Assert.Equal(new[] { "initialMapping", "mapping", "initialPassThrough", "history", "rest" },
                new SStep[] { new SInitialMappingStep(), new SMappingStep(), new SInitialPassThroughStep(), new SHistoryStep(), new SRestStep() }.Select(Kind));

            string Expression(SClauseExpression e) => e.Match(c => "column:" + c.Value.Name, l => "literal:" + l.Value, p => "parameter:" + p.Name);
            Assert.Equal(new[] { "column:Amount", "literal:5", "parameter:Year" },
                new SClauseExpression[] { new SColumnClauseExpression { Value = new SColumnReference { Name = "Amount" } }, new SLiteralColumnClauseExpression { Value = "5" }, new SParameterClauseExpression { Name = "Year" } }.Select(Expression));
            Assert.Throws<ArgumentOutOfRangeException>(() => Expression(null));

            var visitor = new StateKind();
            Assert.Equal("cube:1", new SLastKnownCubeRelationshipState { Mappings = { new SLastKnownRelationshipMappingState() } }.Accept(visitor));
            Assert.Equal("flexible:Customer", new SLastKnownFlexibleRelationshipState { Name = "Customer" }.Accept(visitor));
        }

        private class StateKind : ISLastKnownRelationshipStateVisitor<string>
        {
            public string Visit(SLastKnownCubeRelationshipState state) => "cube:" + state.Mappings.Count;
            public string Visit(SLastKnownFlexibleRelationshipState state) => "flexible:" + state.Name;
        }
    }
}
