using System;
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

        private static T RoundTrip<T>(T value, out string json)
        {
            json = JsonConvert.SerializeObject(value, Settings);
            return JsonConvert.DeserializeObject<T>(json, Settings);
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
