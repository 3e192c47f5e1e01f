using System.Collections.Generic;
using System.Xml.Serialization;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;

namespace Pelvazo.Query.QueryParts
{
    /// <summary>
    /// A calculation: For gives the sets it applies to, As the value, and Condition when it
    /// applies.
    /// </summary>
    public interface ICalculation : IQueryPart
    {
        SetList For { get; }

        /// <summary>
        /// AsString chosen for legibility and compatibility with a BW11 member A et cetera.
        /// </summary>
        Formula As { get; }

        Formula Condition { get; }

        /// <summary>
        /// Extra settings, keyed by name.
        /// </summary>
        Dictionary<string, object> Properties { get; }
    }
}
