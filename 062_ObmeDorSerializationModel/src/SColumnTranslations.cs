/*
 * Holds a list of column translations, initialized to an empty list.
 */
using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    public class SColumnTranslations
    {
        public List<SColumnTranslation> Translations { get; set; } = new();
    }
}
