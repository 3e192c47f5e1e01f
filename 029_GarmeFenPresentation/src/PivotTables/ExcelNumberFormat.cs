using System.Linq;

namespace GarmeFen.Presentation.PivotTables
{
    /// <summary>
    /// An Excel number format in its sections: positive;negative;zero;text. Missing sections at the
    /// end are left off; a missing one before a given one is written empty.
    /// </summary>
    internal class ExcelNumberFormat
    {
        public string Positive { get; set; }
        public string Negative { get; set; }
        public string Zero { get; set; }
        public string Text { get; set; }

        public override string ToString()
        {
            var sections = new[] { Positive, Negative, Zero, Text };
            var count = sections.Length;
            while (count > 0 && sections[count - 1] == null) count--;
            return string.Join(";", sections.Take(count).Select(s => s ?? string.Empty));
        }
    }
}
