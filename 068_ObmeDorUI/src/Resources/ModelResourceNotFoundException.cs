/*
 * Signals a model resource that cannot be found or was deleted, with a fixed localized message.
 */
using System;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Resources
{
    public class ModelResourceNotFoundException : Exception
    {
        public ModelResourceNotFoundException()
            : base(ModelText.ModelResourceNotFoundOrDeleted)
        {
        }
    }
}
