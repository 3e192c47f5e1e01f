using System;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Patterns;
using Pelvazo.Query.CubeModel;

namespace Pelvazo.Query
{
    /// <summary>
    /// The process-wide cube definition factory; the portal sets it at start (Override). Until
    /// then GetCubeDef throws.
    /// </summary>
    public static class CubeDefinitionFactory
    {
        private static readonly StateStack<ICubeDefinitionFactory> Factory = new StateStack<ICubeDefinitionFactory>(null);

        public static IDisposable Override(ICubeDefinitionFactory factory) => Factory.Override(factory);

        public static ICubeDefinition GetCubeDef(ICubeConnectionInfo connection) => Factory.Current.GetCubeDef(connection);
    }
}
