/*
 * A segment with no data, always encoded as ".." and parsed back from exactly that.
 */
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public class PathParent : PathItem
    {
        public override string EncodedPath { get { return ".."; } }
    }
}
