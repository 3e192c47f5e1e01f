/*
 * Binds a request value to T by finding a raw string among the value providers and passing it to
 * the subclass's Parse. A missing or empty value returns DefaultValue and skips parsing. A found
 * value is recorded in ModelState before it is parsed.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Model;

public abstract class StringParsingTypedModelBinder<T> : ITypedModelBinder
{
    protected  abstract T Parse(string value);

    public object? BindModel(ControllerContext? controllerContext, ModelBindingContext? bindingContext)
    {
        // A request for any other model type returns null.
        if (bindingContext.ModelType != BoundType)
            return default;

        // With a provider collection, each provider is asked in turn and the first non-empty
        // string wins.
        var valueProviderResult =
            bindingContext.ValueProvider is ValueProviderCollection collection
                ? collection.Select(p => p.GetValue(bindingContext.ModelName))
                    .FirstOrDefault(IsNotNullOrEmpty)
                : bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
            
        var value   = GetValue(valueProviderResult);
        if (value is null)
            return DefaultValue;

        // Recording happens before Parse, so the attempted value stays in ModelState even if Parse
        // throws.
        bindingContext.ModelState.Add(bindingContext.ModelName, new ModelState { Value = valueProviderResult });
        return Parse(value);
    }
    
    static bool IsNotNullOrEmpty(ValueProviderResult? result)
        => result is not null && GetValue(result).IsNotEmpty();
    

    static string? GetValue(ValueProviderResult? result)
    {
        if (result is null)
            return null;
        
        // AttemptedValue is preferred; RawValue is used only when it is itself a string.
        return result.AttemptedValue ?? (result.RawValue as string);
    }
    
    protected virtual object? DefaultValue => null;
    
    public Type BoundType { get; } = typeof(T); 
}
