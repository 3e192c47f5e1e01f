/*
 * Serializable record of an earlier evaluation result, wrapped in SerializableUnknownType,
 * together with the time it was evaluated; every constructor chains down to the two-argument one.
 */
namespace GarmeFen.Core.Resources.Events
{
    #region Using
    using System;
    using Pelvazo.Serialization;
    #endregion

    [Serializable]
    public class ActionArtifact
    {
        public ActionArtifact(object previousArtifact, DateTime lastEvaluated)
        {
            // Always creates a wrapper, even for a null artifact, so EvaluationResult starts
            // non-null.
            this.EvaluationResult = new SerializableUnknownType<object>(previousArtifact);
            this.LastEvaluated = lastEvaluated;
        }

        /// <summary>
        /// Stores a null artifact and stamps the current UTC time.
        /// </summary>
        public ActionArtifact()
            : this(null)
        {
        }

        public ActionArtifact(object previousArtifact)
            : this(previousArtifact, DateTime.UtcNow)
        {
        }

        public SerializableUnknownType<object> EvaluationResult { get; set; }
        public DateTime LastEvaluated { get; set; }
    }
}
