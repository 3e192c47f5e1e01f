/*
 * Writes one string value into one property of a model object and returns that property's previous
 * value as a string, formatted with the current formatting culture. PropertyBinder uses MVC model
 * binding: it builds a value provider with a single name/value pair and runs BindModel. Its
 * SetProperty override records the old value before the base class writes the new one.
 * PelvazoPropertyBinder skips MVC binding: it builds a resource property accessor for the model's
 * runtime type, then reads and writes the property through it.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web.Mvc;
using GarmeFen.Core.Cultures;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core.Commands
{
    internal class PropertyBinder : DefaultModelBinder, IPelvazoPropertyBinder
    {
        /// <summary>
        /// Shared mutable holder that records the first old value seen during one UpdateProperty
        /// call.
        /// </summary>
        private readonly OldValue _old;

        public PropertyBinder()
        {
            _old = new OldValue
            {
                Found = false,
                Value = null
            };
        }

        private PropertyBinder(OldValue old)
        {
            _old = old;
        }

        public string UpdateProperty(object model, string name, string value)
        {
            var bindingContext = new ModelBindingContext
            {
                ModelMetadata = ModelMetadataProviders.Current.GetMetadataForType(() => model, model.GetType()),
                ValueProvider = new NameValueCollectionValueProvider(
                    new NameValueCollection
                    {
                        { name, value }
                    }, CurrentCultures.Formatting)
            };

            BindModel(new ControllerContext(), bindingContext);
            // If binding never reached SetProperty, for example because the name matched no
            // property, null is returned instead of an old value.
            return !_old.Found ? null : _old.Value;
        }

        protected override void SetProperty(ControllerContext controllerContext, ModelBindingContext bindingContext, PropertyDescriptor propertyDescriptor, object value)
        {
            // Only the first property set during a bind is recorded; later sets leave the captured
            // value unchanged.
            if (!_old.Found)
            {
                _old.Found = true;
                // Read before base.SetProperty runs, so this is the value as it was before the
                // update.
                _old.Value = Convert.ToString(propertyDescriptor.GetValue(bindingContext.Model), CurrentCultures.Formatting);
            }
            base.SetProperty(controllerContext, bindingContext, propertyDescriptor, value);
        }

        protected override object GetPropertyValue(ControllerContext controllerContext, ModelBindingContext bindingContext, PropertyDescriptor propertyDescriptor, IModelBinder propertyBinder)
        {
            // The replacement binder shares the same OldValue instance, so a set made while
            // binding a nested property is also recorded here.
            return base.GetPropertyValue(controllerContext, bindingContext, propertyDescriptor, new PropertyBinder(_old));
        }

        /// <summary>
        /// A class rather than a struct, so every binder created for nested properties writes to
        /// one shared instance.
        /// </summary>
        private class OldValue
        {
            public string Value;
            public bool Found;
        }
    }

    public class PelvazoPropertyBinder : IPelvazoPropertyBinder
    {
        public string UpdateProperty(object model, string name, string value)
        {
            var accessor = (IResourcePropertyAccessor)Activator.CreateInstance(typeof(ResourcePropertyAccessor<>).MakeGenericType(model.GetType()));
            var prop = accessor.GetProperty(name, model);
            var cultureInfo = CurrentCultures.Formatting;
            // Read before Set, so the returned string is the value from before the update.
            var oldValue = prop.Get(model, cultureInfo, null);
            prop.Set(model, value, cultureInfo, null);
            return oldValue;
        }
    }
}
