/*
 * Carries an array setting for the template view: its key and the ids of the groups that hold its
 * nested settings, with Type fixed to Array.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.UI.Models.CalculationTemplates;
using System;
using Pelvazo.Collections;
using System.Linq;

namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    [UsedInTypeScript]
    public class ArrayCalculationTemplateSettingViewModel : ICalculationTemplateSettingViewModel
    {
        public ArrayCalculationTemplateSettingViewModel(string key, IEnumerable<Guid> groups)
        {
            Key = key;
            // ToList runs the incoming sequence once, here, so later reads of Groups don't re-run
            // the caller's query.
            Groups = groups.ToList();
            Type = CalculationTemplateSettingType.Array;
        }

        public string Key { get; }
        public IEnumerable<Guid> Groups { get; }
        public CalculationTemplateSettingType Type { get; }
    }
}
