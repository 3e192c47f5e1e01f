/*
 * Holds one result cell: its raw value, its formatted text, an error message and a string property
 * map from which the format string and the language are read by key.
 */
namespace Pelvazo.CubeModel {
    using System.Collections.Generic;
    using Pelvazo.Attributes;
    using Pelvazo.Collections;

    public class PelvazoCell {
        public PelvazoCell([Attributes.CanBeNull] object value, [Attributes.CanBeNull] string formattedValue, IDictionary<string, string> properties = null) {
            Value = value;
            FormattedValue = formattedValue;
            // A given dictionary is copied, so later changes to the caller's map don't reach the
            // cell; null gives an empty map.
            Properties = properties == null
                ? new Dictionary<string, string>()
                : new Dictionary<string, string>(properties);
        }

        /// <summary>
        /// For xml deserialization
        /// </summary>
        public PelvazoCell() : this(null, string.Empty) {
        }

        public object Value { get; set; }

        [CanBeNull]
        public string FormattedValue { get; set; }

        public IReadOnlyDictionary<string, string> Properties { get; private set; }

        public string FormatString => Properties.Get<string, string>("FormatString");

        public string Language => Properties.Get<string, string>("Language");

        public string ErrorMessage { get; set; }

        public static readonly PelvazoCell Null = new PelvazoCell(null, string.Empty);

        public PelvazoCell Clone() {
            // The clone starts with an empty map, then the initializer swaps in this cell's own
            // Properties object, so both cells share one dictionary rather than a copy.
            return new PelvazoCell(Value, FormattedValue) {
                                                          Properties = Properties,
                                                          ErrorMessage = ErrorMessage
                                                      };
        }
    }
}
