using System;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query
{
    /// <summary>
    /// Names a cube on a database: the key stored on resources for each connection they use.
    /// Two keys are equal when database and cube names match; captions are only carried along.
    /// </summary>
    [Serializable]
    public class ConnectionKey
    {
        public string DatabaseName { get; set; }

        public string DatabaseCaption { get; set; }

        public string CubeName { get; set; }

        public LocalizableCubeString CubeCaption { get; set; }

        [Pelvazo.Attributes.ForXmlSerializationOnly]
        public ConnectionKey()
        {
        }

        public ConnectionKey(string databaseName, string databaseCaption, string cubeName, LocalizableCubeString cubeCaption)
        {
            DatabaseName = databaseName;
            DatabaseCaption = databaseCaption;
            CubeName = cubeName;
            CubeCaption = cubeCaption;
        }

        public override bool Equals(object obj) =>
            obj is ConnectionKey other && DatabaseName == other.DatabaseName && CubeName == other.CubeName;

        public override int GetHashCode() =>
            ((DatabaseName?.GetHashCode() ?? 0) * 397) ^ (CubeName?.GetHashCode() ?? 0);

        public override string ToString() => DatabaseName + "." + CubeName;
    }
}
