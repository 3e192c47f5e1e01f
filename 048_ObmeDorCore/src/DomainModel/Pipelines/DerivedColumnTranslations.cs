/*
 * Resolves localized column captions, preferring names from a common pipeline definition over the
 * pipeline's own captions. Common columns are matched to ColumnIds by their default-culture name,
 * and columns with no mapping are left out. Get falls back to the pipeline translations for any id
 * not in that map.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class DerivedColumnTranslations : IDerivedColumnTranslations
    {
        private readonly IColumnTranslations _pipelineTranslations;
        /// <summary>
        /// Built on the first Get and reused after that, so later changes to the definition or
        /// mappings are not seen.
        /// </summary>
        private readonly System.Lazy<IDictionary<ColumnId, LocalizableString>> _udlTranslations;

        public DerivedColumnTranslations(
            IColumnTranslations pipelineTranslations,
            ICommonPipelineDefinition commonPipelineDefinition,
            IDictionary<string, ColumnId> columnMappings) : base()
        {
            _pipelineTranslations = pipelineTranslations;

            _udlTranslations = new System.Lazy<IDictionary<ColumnId, LocalizableString>>(() =>
            {
                return MapCommonOutputTranslations(commonPipelineDefinition, columnMappings);
            });
        }

        private static IDictionary<ColumnId, LocalizableString> MapCommonOutputTranslations(ICommonPipelineDefinition commonPipelineDefinition, IDictionary<string, ColumnId> columnMappings)
        {
            var results = new Dictionary<ColumnId, LocalizableString>();

            foreach (var column in commonPipelineDefinition.Columns)
            {
                var columnId = columnMappings.Get(column.Name.DefaultCultureValue);

                if (columnId != null)
                {
                    // If two common columns map to the same ColumnId, Add throws, and that error
                    // surfaces from the first Get.
                    results.Add(columnId, column.Name);
                }
            }

            return results;
        }

        public LocalizableString Get(ColumnId columnId)
        {
            return _udlTranslations.Value.Get(columnId) ?? _pipelineTranslations.Get(columnId);
        }
    }
}
