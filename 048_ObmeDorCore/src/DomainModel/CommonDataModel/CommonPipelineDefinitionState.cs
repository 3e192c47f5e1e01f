using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.CommonDataModel
{
    /// <summary>
    /// Common pipeline definition, providing common column definitions used by common output steps.
    /// </summary>
    public class CommonPipelineDefinitionState : ICommonPipelineDefinitionState
    {
        /// <summary>
        /// This is settable, so the definition that exposes it reflects whatever list was set most
        /// recently.
        /// </summary>
        public IReadOnlyList<CommonPipelineColumn> Columns { get; set; }
    }
}
