using System;
using System.Collections.Generic;
using GarmeFen.Core.Localization;

namespace ObmeDor.Core.DomainModel.CommonDataModel
{
    /// <summary>
    /// Common pipeline definition, providing common column definitions used by common output steps.
    /// </summary>
    public class CommonPipelineDefinition : ICommonPipelineDefinition
    {
        public CommonPipelineDefinition(LocalizableString name, Guid id, ICommonPipelineDefinitionState state)
        {
            Name = name;
            Id = id;
            State = state;
        }

        public LocalizableString Name { get; }

        /// <summary>
        /// Unique ID for the resource.
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Columns are read through the state on every access, so changes to the state show up here
        /// at once.
        /// </summary>
        public IReadOnlyList<CommonPipelineColumn> Columns
            => State.Columns;

        #region Private

        /// <summary>
        /// The state is kept private; callers reach only its columns.
        /// </summary>
        private ICommonPipelineDefinitionState State { get; }

        #endregion
    }
}
