namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    /// <summary>
    /// Settings of the calculation to run plus the <see cref="Core.Relational.ColumnId"/>s this setting references and
    /// the <see cref="Core.Relational.DataType"/> that was detected.
    /// </summary>
    public interface IHydratedSqlExpressionCalculationSettings : IHydratedCalculationSettings
    {
        CalculationType CalculationType { get; }

        string Expression { get; set; }

        /// <summary>
        /// Condition that can replace the expression during incremental loads.
        /// </summary>
        string IncrementalOverrideCondition { get; set; }

        string Prompt { get; set; }
    }
}
