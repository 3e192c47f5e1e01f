/*
 * Describes the sensitive-data blob resource to the resource system. It is hidden, cannot be
 * pasted, cannot sit at top level, and may only be placed inside a data source resource.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;

namespace ObmeDor.UI.Resources
{
    /// <summary>
    /// Type info for the <see cref="DataSourceSensitiveData"/> resource
    /// </summary>
    public class DataSourceSensitiveDataResourceTypeInfo : BaseBlobTypeInfo
    {
        /// <inheritdoc />
        public override string LocalizedName
        {
            get { return "DataSourceSensitiveData"; }
        }

        /// <inheritdoc />
        public override bool IsVisible
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override bool CanBePasted
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override bool CanBeTopLevelResource
        {
            get { return false; }
        }
        /// <inheritdoc />
        public override IEnumerable<Type> AllowedContainerTypes
        {

            // A new single-entry list is built on each read, so changes a caller makes to one list
            // do not carry over to later reads.
            get { return new List<Type> { typeof(DataSourceResource) }; }
        }
    }
}
