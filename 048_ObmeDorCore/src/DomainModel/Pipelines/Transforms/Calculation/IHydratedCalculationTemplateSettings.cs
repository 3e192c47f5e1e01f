using System;
using System.Collections.Generic;
using ObmeDor.CalculationTemplates;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation.Template;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    /// <summary>
    /// Settings of the calculation to run plus the <see cref="Core.Relational.ColumnId"/>s this setting references and
    /// the <see cref="Core.Relational.DataType"/> that was detected.
    /// </summary>
    public interface IHydratedCalculationTemplateSettings : IHydratedCalculationSettings
    {
        CalculationTemplateId TemplateId { get; }

        IEnumerable<IHydratedCalculationTemplateSetting> Settings { get; }

        /// <summary>
        /// A null groupId looks up a setting outside any array group.
        /// </summary>
        T GetSetting<T>(string settingKey, Guid? groupId = null)
            where T : IHydratedCalculationTemplateSetting;

        /// <summary>
        /// Re-points column references at the schema as it was before the calculation ran.
        /// </summary>
        void UpdateColumnReferences(IPipelineTableSchema preCalculationSchema);

        /// <summary>
        /// References used by CTE queries, listed apart from the main dependencies.
        /// </summary>
        IReadOnlyList<IPipelineReference> CteQueryReferences { get; }
    }
}
