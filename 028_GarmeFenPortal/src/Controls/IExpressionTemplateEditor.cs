/*
 * Editor with placeholders. It owns a template instance stack controller and exposes a faulty
 * query part taken from a diagnosis exception.
 */
using Pelvazo.Query;

namespace GarmeFen.Portal.Controls
{
    public interface IExpressionTemplateEditor : IHasPlaceholders
    {
        TemplateInstanceStackController TemplateInstanceStackController { get; }

        void ExposeFaultyQueryPart(QueryPartDiagnosisException diagnosis);
    }
}
