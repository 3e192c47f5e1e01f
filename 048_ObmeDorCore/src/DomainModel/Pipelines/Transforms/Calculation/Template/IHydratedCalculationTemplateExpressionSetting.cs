/*
 * Template setting holding an expression string and its pipeline reference tokens. Both are
 * read-only except through SetExpression, which sets them together.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Results;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template
{
    /// <summary>
    /// Setting which represents a SQL Expression.
    /// </summary>
    public interface IHydratedCalculationTemplateExpressionSetting : IHydratedCalculationTemplateSetting
    {
        string Expression { get; }

        IEnumerable<IPipelineReference> Tokens { get; }
        
        void SetExpression(string expression, IEnumerable<IPipelineReference> tokens);
    }
}
