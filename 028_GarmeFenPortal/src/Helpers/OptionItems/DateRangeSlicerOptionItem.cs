/*
 * An option item that also carries an optional date value.
 */
using System;
using Pelvazo.UI.OptionItems;

namespace GarmeFen.Portal.Helpers.OptionItems
{
    public class DateRangeSlicerOptionItem : PelvazoOptionItem
    {
        public DateTime? DateValue { get; set; }
    }
}
