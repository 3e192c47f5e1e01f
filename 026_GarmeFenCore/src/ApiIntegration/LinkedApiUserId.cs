/*
 * Typed Guid identifier for linked API users, built on TypedGuid. New draws a random Guid, and
 * Clone copies Value into a separate instance.
 */
using System;
using Pelvazo.Primitives;

namespace GarmeFen.Core.ApiIntegration
{
    [Serializable]
    public class LinkedApiUserId : TypedGuid, ICloneable
    {
        public static LinkedApiUserId New()
        {
            return new LinkedApiUserId(Guid.NewGuid());
        }

        public LinkedApiUserId(Guid value)
            : base(value)
        {

        }

        #region ICloneable Members

        public LinkedApiUserId()
        {
            
        }

        public object Clone()
        {
            return new LinkedApiUserId(Value);
        }

        #endregion
    }
}
