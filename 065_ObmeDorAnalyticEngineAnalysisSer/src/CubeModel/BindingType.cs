/*
 * ColumnBinding has value zero, so a BindingType that is never set reads as ColumnBinding.
 */
namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeModel
{
    public enum BindingType
    {
        ColumnBinding,
        RowBinding,
        InheritedBinding,
        DataSourceViewBinding,
        ProactiveCachingInheritedBinding,
        DsvTableBinding
    }
}
