/*
 * Read-only name and segment number of one financial dimension, both set once by the constructor.
 */
namespace Pelvazo.DataSource.Sage300.Api
{
    public class Sage300FinancialDimension
    {
        public Sage300FinancialDimension(string name, string segmentNumber)
        {
            Name = name;
            SegmentNumber = segmentNumber;
        }

        public string Name { get; }

        /// <summary>
        /// Kept as text; the ledger bridge column name uses its last two characters, so it needs at
        /// least two.
        /// </summary>
        public string SegmentNumber { get; }
    }
}
