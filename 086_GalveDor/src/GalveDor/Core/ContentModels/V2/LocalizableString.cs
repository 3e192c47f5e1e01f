/*
 * Stores one text per culture name behind a lock. GetValueForCulture returns null when a culture
 * has no entry, and CultureStrings reads or merges the entries as CultureString pairs.
 */
using System.Collections.Generic;
using System.Linq;

namespace GalveDor.Core.ContentModels.V2
{
    public class LocalizableString
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public string GetValueForCulture(string cultureName)
        {
            lock (_values)
            {
                _values.TryGetValue(cultureName, out var ret);
                return ret;
            }
        }

        public CultureString[] CultureStrings
        {
            get
            {
                lock (_values)
                {
                    // Each read returns a new copy, so editing the array or its items doesn't
                    // change the stored texts.
                    return _values.Select(value => new CultureString(value.Key, value.Value)).ToArray();
                }
            }
            set
            {
                lock (_values)
                {
                    foreach (var cultureString in value)
                    {
                        // Setting merges rather than replaces: cultures absent from the input keep
                        // their values, and a culture listed twice keeps its last value, so en=A
                        // followed by en=B leaves B.
                        _values[cultureString.Culture] = cultureString.Value;
                    }
                }
            }
        }
    }

    public class CultureString
    {
        public string Culture { get; set; }

        public string Value { get; set; }

        public CultureString()
        {
        }

        public CultureString(string culture, string value)
        {
            this.Culture = culture;
            this.Value = value;
        }
    }
}
