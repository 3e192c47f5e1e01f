/*
 * Converts a list of named transfer test results through the injected single-result converter,
 * keeping each key, then folds the list into one domain result.
 */
namespace ObmeDor.UI.DataSource.RemoteDataSourceCommon.Dto.Converters
{
    using System.Collections.Generic;
    using System.Linq;
    using Autofac.AttributeExtensions;
    using Pelvazo.Collections;
    using ObmeDor.DataSource.TestConnection;
    using Dto = Pelvazo.DataSourceProcess.Api.Dto;

    [SingleInstance(As = new[] { typeof(ITestConnectionResultConverter) })]
    public class TestConnectionResultConverter : ITestConnectionResultConverter
    {
        private readonly ISingleTestConnectionResultConverter testConnectionResultConverter;

        public TestConnectionResultConverter(ISingleTestConnectionResultConverter testConnectionResultConverter)
        {
            this.testConnectionResultConverter = testConnectionResultConverter;
        }

        public ITestConnectionResult FromSerializationModel(IReadOnlyList<KeyValuePair<string, Dto.TestConnectionResult>> connectionResult)
        {
            // ToList materialises the pairs so the private overload can index them, and each
            // conversion runs once.
            return FromSerializationModel(
                connectionResult.Select(
                    kvp => KeyValuePair.Create(kvp.Key, this.testConnectionResultConverter.FromSerializationModel(kvp.Value)))
                            .ToList());
        }

        // Needs at least one entry, since results[0] is read. When IsSingular holds, the first
        // result returns unwrapped. Otherwise it seeds a composite and later pairs are added in
        // order, so keys A, B, C give From(A), Add(B), Add(C).
        private static ITestConnectionResult FromSerializationModel(IReadOnlyList<KeyValuePair<string, TestConnectionResult>> results)
        {
            if (results.IsSingular())
            {
                return results[0].Value;
            }

            var firstResult = CompositeTestConnectionResult.From(results[0].Key, results[0].Value);

            return results.Skip(1)
                          .Aggregate(firstResult, (r, kvp) => r.Add(kvp.Key, kvp.Value));
        }
    }
}
