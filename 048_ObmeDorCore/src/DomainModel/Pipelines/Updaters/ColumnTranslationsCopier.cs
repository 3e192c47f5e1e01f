using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Results;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
    [SingleInstance(As = new[] { typeof(IColumnTranslationsCopier) })]
    public class ColumnTranslationsCopier : IColumnTranslationsCopier
    {
        /// <summary>
        /// Copies the sourcePipeline's column captions and descriptions of a specific column
        ///  on a specific schema to the targetPipeline's column's captions and descriptions.
        /// But only if it is not already present on the targetPipeline.
        /// </summary>
        /// <param name="sourcePipeline">The pipeline we copy translations from.</param>
        /// <param name="targetPipeline">The pipeline we copy translations to.</param>
        /// <param name="column">The column we check for translations on. We also match against input schema on the name of the column.</param>
        public void CopyTranslations(IPipeline sourcePipeline, IPipeline targetPipeline, IColumn column)
        {
            // The target's existing caption and description are read before anything is copied, so
            // any existing translation on the target blocks the copy of both.
            var targetCaption = targetPipeline.ColumnCaptions.Translations.Get(column.Id);
            var targetDescription = targetPipeline.ColumnDescriptions.Translations.Get(column.Id);

            var matchingColumnInTargetPipeline = GetMatchingColumnInTargetPipeline(targetPipeline.Loader.SourceSchema, column);
            // Nothing is copied when the column cannot be found in the target loader's source
            // schema, either by id or by display name.
            if (matchingColumnInTargetPipeline != null && targetCaption == null && targetDescription == null)
            {
                CopyTranslations(sourcePipeline.ColumnCaptions, targetPipeline.ColumnCaptions, column.Id);
                CopyTranslations(sourcePipeline.ColumnDescriptions, targetPipeline.ColumnDescriptions, column.Id);
            }
        }

        private static void CopyTranslations(IColumnTranslations sourceTranslations, IColumnTranslations targetTranslations, ColumnId columnId)
        {
            var sourceTranslation = sourceTranslations.Translations.Get(columnId);
            if (sourceTranslation != null)
            {
                // An existing target entry is never overwritten.
                if (!targetTranslations.Translations.ContainsKey(columnId))
                {
                    // The translation is cloned so that later edits in one pipeline do not show up
                    // in the other.
                    targetTranslations.Translations[columnId] = sourceTranslation.Clone();
                }
            }
        }

        /// <summary>
        /// A column in the target pipelines schema matching by column id first.
        /// If no match, then we try to match against column name.
        /// </summary>
        private static IColumn? GetMatchingColumnInTargetPipeline(IPipelineTableSchema targetPipelineSchema, IColumn column)
        {
            // The id match is tried first; the display-name match covers a target that has the
            // same column under a different id. Even so, the translations are keyed by the source
            // column's id.
            return targetPipelineSchema[column.Id] ?? targetPipelineSchema.GetColumnByName(column.Name.Display);
        }
    }
}
