/*
 * Pairs an option's value with the key of its display label; both are set once at construction and
 * never change.
 */
using Pelvazo.DataSource.Api.Common;

namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public class OptionValue<TOption>
    {
        public OptionValue(TOption value, string labelKey)
        {
            Value = value;
            LabelKey = labelKey;
        }

        public TOption Value { get; }
        public string LabelKey { get; }
    }
}
