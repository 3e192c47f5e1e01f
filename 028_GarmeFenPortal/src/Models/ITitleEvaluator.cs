/*
 * Evaluates the title of any resource that has one, as a string.
 */
using GarmeFen.Resources;

namespace GarmeFen.Portal.Models
{
    public interface ITitleEvaluator
    {
        string EvaluateTitle(IHasTitle titledResource);
    }
}
