/*
 * A segment with no data, always encoded as "#" and parsed back from exactly that.
 */
using Pelvazo.Text;
using System.Xml.Serialization;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    public class PathRoot : PathItem
    {
        public override string EncodedPath { get { return "#"; } }
    }
}
