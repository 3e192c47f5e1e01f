/*
 * Shared query part wrapper created lazily on first use, whose Guid always reports
 * SystemResources.InsertFunction.
 */
using System;
using Pelvazo.Query;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders
{
    [Serializable]
    public class InsertFunctionPlaceholder : QueryPartWrapper
    {
        private static InsertFunctionPlaceholder _instance;
        private InsertFunctionPlaceholder() { }

        public static InsertFunctionPlaceholder Instance
        {
            get
            {
                // The instance is created on the first read of Instance, and later reads return
                // the same object.
                if (_instance == null) _instance = new InsertFunctionPlaceholder();
                return _instance;
            }
        }

        /// <summary>
        /// The setter discards the value, so assignments never change the reported Guid.
        /// </summary>
        public override Guid Guid { get { return SystemResources.InsertFunction; } set { } }
    }
}
