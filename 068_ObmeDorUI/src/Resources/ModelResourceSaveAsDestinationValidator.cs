/*
 * Rejects a model resource as a save-as destination when the warehouse-only judge flags it,
 * returning an invalid result with a localized message. Every other model is accepted. Registered
 * as the single validator instance for model resources.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Processing;


namespace ObmeDor.UI.Resources
{
    [SingleInstance(As = new[] { typeof(IResourceSaveAsDestinationValidator<ModelResource>) })]
    public class ModelResourceSaveAsDestinationValidator : IResourceSaveAsDestinationValidator<ModelResource>
    {
        private readonly IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge;
        public ModelResourceSaveAsDestinationValidator(IWarehouseOnlyModelResourceJudge warehouseOnlyModelJudge)
        {
            this.warehouseOnlyModelJudge = warehouseOnlyModelJudge;
        }

        public SaveAsDestinationValidationResult IsValidDestinationForSaveAs(ModelResource destination)
        {
            if (warehouseOnlyModelJudge.IsWarehouseOnly(destination))
            {
                return new SaveAsDestinationValidationResult
                {
                    IsValid = false,
                    Message = ModelText.CannotSaveIntoWarehouseOnlyModelResource
                };
            }
            return new SaveAsDestinationValidationResult { IsValid = true };
        }
    }
}
