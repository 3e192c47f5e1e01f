/*
 * Typed Guid identifier for API users, built on TypedGuid. New draws a random Guid, and Clone
 * copies Value into a fresh instance.
 */
using System;
using Pelvazo.Primitives;

namespace GarmeFen.Core.ApiIntegration
{
    [Serializable]
    public class ApiUserId : TypedGuid, ICloneable
    {
        public static ApiUserId New()
        {
            return new ApiUserId(Guid.NewGuid());
        }

        public ApiUserId(Guid value)
            : base(value)
        {

        }

        #region ICloneable Members

        public ApiUserId()
        {
            
        }

        public object Clone()
        {
            return new ApiUserId(Value);
        }

        #endregion
    }
}
