/*
 * Binds IResourceIdentifier action parameters from a request value, turning a Guid into an
 * id-based identifier and any other text into a path parsed by the resource path encoder.
 */
using System;
using System.Web.Http.Controllers;
using System.Web.Http.ModelBinding;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Api.Configuration
{
  [SingleInstance(AsImplementedInterfaces = false)]
  class ResourceIdentifierModelBinder : IModelBinder
  {
    private readonly IResourcePathEncoder resourcePathEncoder;

    public ResourceIdentifierModelBinder(IResourcePathEncoder resourcePathEncoder)
    {
      this.resourcePathEncoder = resourcePathEncoder;
    }

    public bool BindModel(HttpActionContext actionContext, ModelBindingContext bindingContext)
    {
      if (bindingContext.ModelType != typeof(IResourceIdentifier)) return false;

      var value = bindingContext.ValueProvider.GetValue(bindingContext.ModelName)?.RawValue as string;

      if (value != null)
      {
        Guid id;
        // For example, "3f2504e0-4f89-11d3-9a0c-0305e82c3301" binds as a ResourceIdIdentifier,
        // while "reports/sales" goes to ParsePath.
        bindingContext.Model = Guid.TryParse(value, out id) ? (IResourceIdentifier)new ResourceIdIdentifier(id) : new ResourcePathIdentifier(resourcePathEncoder.ParsePath(value));
        return true;
      }

      // Reached when the value is missing or isn't a string; the error is recorded and binding
      // fails.
      bindingContext.ModelState.AddModelError(bindingContext.ModelName, "Can't convert value to resource path");

      return false;
    }
  }
}
