/*
 * Decides whether a model resource has a Tableau connection.
 */
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Processing
{
    public interface IModelResourceHasTableauConnectionJudge
    {
        bool HasTableauConnection(IModelResourceBase modelResource);
    }
}
