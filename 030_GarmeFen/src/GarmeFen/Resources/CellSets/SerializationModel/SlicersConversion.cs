using GarmeFen.Resources.Slicers;
using Pelvazo.Query;

namespace GarmeFen.Resources.CellSets.SerializationModel
{
    /// <summary>
    /// An analysis's slicer to and from its stored form (AnalysisConverter): the sets of the slicer query
    /// for the analysis's connection, and whether the slicers show inline.
    /// </summary>
    public static class SlicersConversion
    {
        public static AnalysisSlicer ToSerializedSlicer(Slicer slicer, ConnectionKey connectionKey, bool showSlicersInline, QuerySerializationOptions queryOptions)
            => new AnalysisSlicer
            {
                Sets = QueryConverter.ToSerializedSets(slicer.GetAvailableSetQuery(connectionKey).Layers, queryOptions),
                HideOnMobile = !showSlicersInline
            };

        /// <summary>
        /// The sets go into the slicer query of the cube definition's connection (the analysis's); the inline
        /// flag is read back by AnalysisConverter.
        /// </summary>
        public static void ApplyDomainSlicerProperties(Slicer slicer, AnalysisSlicer serialized, DeserializationCubeDef cubeDef)
            => slicer.GetAvailableSetQuery(cubeDef.RealCubeDefinition.ConnectionKey).Layers.Sets
                .Init(QueryConverter.ToDomainSets(serialized.Sets, cubeDef).Sets);
    }
}
