using System;

namespace ObmeDor.UI.Copilot.PipelineSummary
{
    /// <summary>
    /// Represents references to and from a specific pipeline.
    /// Referential integrity is not guaranteed
    /// </summary>
    public record PipelineReferences
    {
        /// <summary>
        /// Defaults to an empty array, so an uninitialized Uses reads as no references instead of
        /// null.
        /// </summary>
        private readonly Guid[] _uses = [];
        /// <summary>
        /// Lists the ids of the pipelines referenced by this pipeline
        /// </summary>
        public Guid[] Uses { get => _uses; init => _uses = value; }
        /// <summary>
        /// Same empty default for UsedBy.
        /// </summary>
        private readonly Guid[] _usedBy = [];

        /// <summary>
        /// Lists the ids of the pipelines that reference this pipeline
        /// </summary>
        public Guid[] UsedBy { get => _usedBy; init => _usedBy = value; }
    }
}
