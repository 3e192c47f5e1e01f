/*
 * Builds a translation model from a List of top-level resource ids.
 */
using System;
using System.Collections.Generic;

namespace GarmeFen.Portal.Models.ResourceTranslation
{
    public interface ITranslationModelBuilder
    {
        TranslationModel BuildTranslationModel(List<Guid> topLevelResourceIds);
    }
}
