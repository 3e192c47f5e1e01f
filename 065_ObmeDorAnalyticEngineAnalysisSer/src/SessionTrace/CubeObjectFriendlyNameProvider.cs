using System.Collections.Generic;
using Pelvazo.Collections;

namespace ObmeDor.AnalyticEngine.AnalysisServices.SessionTrace
{
    internal class CubeObjectFriendlyNameProvider : ICubeObjectFriendlyNameProvider
    {
        private readonly IReadOnlyDictionary<CubeObjectId, string> nameLookup;

        public CubeObjectFriendlyNameProvider(IReadOnlyDictionary<CubeObjectId, string> nameLookup)
        {
            this.nameLookup = nameLookup;
        }

        /// <summary>
        /// Object paths are dot separated; under the "Pelvazo Cube" segment the id is the fourth
        /// part, otherwise the third. Example: "a.b.Pelvazo Cube.M1" looks up M1, "a.b.D1" looks up
        /// D1. Shorter paths give null.
        /// </summary>
        public string GetFriendlyNameFromObjectPath(string cubeObjectPath)
        {
            if (cubeObjectPath == null)
            {
                return null;
            }

            var parts = cubeObjectPath.Split('.');
            if (parts.Length >= 4 && parts[2] == "Pelvazo Cube")
            {
                return nameLookup.Get(new CubeObjectId(parts[3]));
            }
            if (parts.Length >= 3 && parts[2] != "Pelvazo Cube")
            {
                return nameLookup.Get(new CubeObjectId(parts[2]));
            }

            return null;
        }
    }
}
