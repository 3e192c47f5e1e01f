/*
 * Supplies a sequence of enum descriptions as EnumInfo items.
 */
using Pelvazo.Attributes;
using System.Collections.Generic;
using Pelvazo.Web.Core.Enums;

namespace Pelvazo.Web.Core.Enums 
{
    [RegisterAllImplementations]
    public interface IEnumProvider 
    {
        IEnumerable<EnumInfo> Enums { get; }
    }
}
