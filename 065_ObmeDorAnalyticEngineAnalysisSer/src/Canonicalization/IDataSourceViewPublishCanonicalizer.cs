/*
 * The same void contract for a DataSourceView: any result has to land on the object passed in.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel.Dsv;

namespace ObmeDor.AnalyticEngine.AnalysisServices.Canonicalization
{
    internal interface IDataSourceViewPublishCanonicalizer
    {
        void Canonicalize(DataSourceView dsv);
    }
}
