using System;
using System.Linq;
using ObmeDor.CubeModel.DataTypes;
using Xunit;

namespace ObmeDor.CubeModel.Tests
{
    public class CubeModelTests
    {
        private static CLocalizedString Caption(string value) => new(value, Array.Empty<CTranslation>());

        [Fact]
        public void Each_measure_reaches_the_handler_of_its_kind()
        {
            var table = new CTableId("Sales");
            var measures = new ICubeMeasure[]
            {
                new CountMeasure(new CMeasureName("Sales Count"), new CMeasureId("SalesCount"), table, Caption("Sales Count")),
                new CColumnMeasure(new CMeasureName("Amount"), new CMeasureId("Amount"), new CColumn(new CColumnName("Amount"), table, new NumericCubeDataType()),
                    CMeasureAggregationType.Sum, "#,0.00", false, Caption("Amount"), null)
            };

            var described = measures.Select(m => m.Match(count => "count of " + count.TableId.Value, column => "sum of " + column.Column.Name.Value)).ToArray();

            Assert.Equal(new[] { "count of Sales", "sum of Amount" }, described);
            Assert.Throws<ArgumentOutOfRangeException>(() => new OtherMeasure().Match(_ => 0, _ => 1));
        }

        [Fact]
        public void A_localized_string_holds_one_translation_per_culture_whatever_its_case()
        {
            var caption = new CLocalizedString("Sales", new[] { new CTranslation(new CCultureName("da-DK"), "Salg") });

            Assert.Equal("Salg", caption.Translations[new CCultureName("DA-dk")].Value);
            Assert.Throws<ArgumentException>(() => new CLocalizedString("Sales",
                new[] { new CTranslation(new CCultureName("da-DK"), "Salg"), new CTranslation(new CCultureName("da-dk"), "Omsætning") }));
            Assert.Throws<ArgumentNullException>(() => new CLocalizedString(null, Array.Empty<CTranslation>()));
        }

        private class OtherMeasure : ICubeMeasure
        {
        }
    }
}
