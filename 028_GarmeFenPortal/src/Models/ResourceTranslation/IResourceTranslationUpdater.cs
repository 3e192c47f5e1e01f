/*
 * Applies one translations update model.
 */
namespace GarmeFen.Portal.Models.ResourceTranslation
{
    public interface IResourceTranslationUpdater
    {
        void ApplyUpdate(UpdateTranslationsModel update);
    }
}
