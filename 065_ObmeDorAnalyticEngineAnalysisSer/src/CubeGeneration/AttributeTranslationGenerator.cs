/*
 * Builds attribute translations. The language, caption and description come from each translation
 * that ITranslationGenerator produces, and a caption column binding built by IColumnGenerator is
 * attached to each.
 */
using System.Linq;
using ObmeDor.AnalyticEngine.AnalysisServices.CubeModel;
using ObmeDor.CubeModel;

namespace ObmeDor.AnalyticEngine.AnalysisServices.CubeGeneration
{
    internal class AttributeTranslationGenerator : IAttributeTranslationGenerator
    {
        private readonly ITranslationGenerator _translationGenerator;
        private readonly IColumnGenerator _columnGenerator;

        public AttributeTranslationGenerator(ITranslationGenerator translationGenerator, IColumnGenerator columnGenerator)
        {
            _translationGenerator = translationGenerator;
            _columnGenerator = columnGenerator;
        }

        public AttributeTranslation[] GenerateTranslations(CLocalizedString caption, CColumn captionColumn, CLocalizedString description)
        {
            // Produces one AttributeTranslation per generated translation, in the same order, and
            // generates the caption column binding once per entry; an empty translation list gives
            // an empty array.
            return _translationGenerator.GenerateTranslations(caption, description)
                .Select(t => new AttributeTranslation
                {
                    Language = t.Language,
                    Caption = t.Caption,
                    CaptionColumn = GenerateCaptionColumnBinding(captionColumn),
                    Description = t.Description,
                })
                .ToArray();
        }

        /// <summary>
        /// A null caption column leaves CaptionColumn null instead of calling the column generator.
        /// </summary>
        private DataItem GenerateCaptionColumnBinding(CColumn captionColumn)
        {
            return captionColumn == null
                ? null
                : _columnGenerator.GenerateNameColumn(captionColumn);
        }
    }
}
