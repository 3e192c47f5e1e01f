/*
 * Six methods turn a CColumn into a DataItem for different roles (key, name, reference, inherited,
 * parent-child and value); the caller chooses the role by choosing the method.
 */
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    public interface IColumnGenerator
    {
        DataItem GenerateKeyColumn(CColumn column);
        DataItem GenerateNameColumn(CColumn column);
        DataItem GenerateReferenceColumn(CColumn column);
        DataItem GenerateInheritedColumn(CColumn column);
        DataItem GenerateParentChildColumn(CColumn column);
        DataItem GenerateValueColumn(CColumn column);
    }
}
