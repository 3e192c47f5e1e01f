/*
 * Read-only name and numeric segment number of one inventory dimension, both set once by the
 * constructor.
 */
namespace Pelvazo.DataSource.Sage300.Api
{
    public class Sage300InventoryDimension
    {
        public Sage300InventoryDimension(string name, int segmentNumber)
        {
            Name = name;
            SegmentNumber = segmentNumber;
        }

        public string Name { get; }

        /// <summary>
        /// The inventory bridge column name appends this in invariant culture, so 3 gives SEGMENT3.
        /// </summary>
        public int SegmentNumber { get; }
    }
}
