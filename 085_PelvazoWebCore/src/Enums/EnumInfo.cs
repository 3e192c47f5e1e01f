using System;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Enums 
{
    /// <summary>
    /// Describes an enum type together with its value items.
    /// </summary>
    public class EnumInfo
    {
        public Type Type { get; }
        public IEnumerable<EnumValue> Items { get; }
    }
}
