using System;
using Pelvazo.Query;

namespace Pelvazo.Olap.Query
{
    /// <summary>
    /// Following a query's reference parts led back to a part already on the path (MdxQuery's
    /// reference walk throws it).
    /// </summary>
    [Serializable]
    public class CircularReferenceException : OlapException
    {
        public CircularReferenceException()
            : base("Circular reference between query parts", "The query parts refer to each other in a circle.")
        {
        }
    }
}
