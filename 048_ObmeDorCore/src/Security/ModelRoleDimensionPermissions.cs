/*
 * Holds permission settings for one cube dimension: its id, a friendly name, a measure-filtering
 * flag, and member filters kept together with an attribute info.
 */
using System;
using System.Collections.Generic;
using ObmeDor.CubeModel;

namespace ObmeDor.Core.Security
{
    public partial class ModelRoleDimensionPermissions : IModelRoleDimensionPermissions
    {
        /// <summary>
        /// Chains to the wider constructor, passing null, false and an empty filter array for the
        /// values this overload does not take.
        /// </summary>
        public ModelRoleDimensionPermissions(CubeDimensionId cubeDimensionId,
                            string friendlyName)
            : this(cubeDimensionId,
                   null,
                   friendlyName,
                   false,
                   Array.Empty<IModelRoleDimensionPermissionFilter>())
        {
        }

        public CubeDimensionId CubeDimensionId { get; }

        public string FriendlyName { get; }
        public bool FilterMeasures { get; set; }
        public IReadOnlyList<IModelRoleDimensionPermissionFilter> FilterMembers { get; private set; }
        public ModelRoleDimensionPermissionAttributeInfo Attribute { get; private set; }

        /// <summary>
        /// Replaces the attribute and the filter list in one call so the two stay paired. The list
        /// reference is stored as given, with no null check.
        /// </summary>
        public void SetFilterMembers(ModelRoleDimensionPermissionAttributeInfo attribute,
                                     IReadOnlyList<IModelRoleDimensionPermissionFilter> filterMembers)
        {
            Attribute = attribute;
            FilterMembers = filterMembers;
        }
    }
}
