/*
 * Classification column settings plus the rule list. The list has no initializer, so it is null
 * until assigned.
 */
using System.Collections.Generic;

namespace ObmeDor.SerializationModel
{
    public class SClassificationSettings
    {
        public SClassificationColumnSettings ClassificationColumnSettings { get; set; }
        public List<SClassificationRule> ClassificationRules { get; set; }
    }
}
