namespace GarmeFen.Resources.CellSets
{
    /// <summary>
    /// The plain evaluator factory: each cell-set resource makes its own evaluator.
    /// </summary>
    public class CellSetEvaluatorFactory : ICellSetEvaluatorFactory
    {
        public ICellSetEvaluator Create(CellSetResource resource)
        {
            return resource.CreateEvaluator();
        }
    }
}
