using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <summary>
    /// The half of DetectedToDomainRelationshipCreator no file held (written from its call): a detected relationship
    /// becomes a cube relationship only when its primary-key side maps exactly the primary-key pipeline's keys.
    /// </summary>
    public partial class DetectedToDomainRelationshipCreator
    {
        private static bool PrimaryKeyMappingsMatchKeys(IDetectedRelationship detectedRelationship)
        {
            var keys = detectedRelationship.PrimaryKey.Keys.ToHashSet();
            return keys.Count > 0 && keys.SetEquals(detectedRelationship.Mappings.Select(m => GetExpressionColumn(m.PrimaryKey)).NotNull());
        }
    }
}
