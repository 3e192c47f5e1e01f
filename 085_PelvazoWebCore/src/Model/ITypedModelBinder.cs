/*
 * An MVC model binder that states the type it binds.
 */
using System;
using Pelvazo.Attributes;
using System.Web.Mvc;

namespace Pelvazo.Web.Core.Model 
{
    [RegisterAllImplementations]
    public interface ITypedModelBinder : IModelBinder
    {
        Type BoundType { get; }
    }
}
