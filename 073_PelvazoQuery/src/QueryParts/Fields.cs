/*
 * A string-keyed dictionary of arbitrary values with no added behaviour.
 */
using System.Collections.Generic;

namespace Pelvazo.Query.QueryParts
{
    public class Fields : Dictionary<string, object>
    {
        #region Constructor
        public Fields()
        { }
        #endregion
    }
}
