/*
 * Abstract base for client events tied to a model, keeping the model's resource id given at
 * construction; the type is marked for TypeScript use.
 */
using System;

using Pelvazo.Attributes;
using Pelvazo.Web.Core.Api;

namespace ObmeDor.UI.Controllers.Helper;

[UsedInTypeScript]
public abstract class ModelEvent : IClientEvent
    {
    protected ModelEvent(Guid modelResourceId)
        {
        ModelResourceId = modelResourceId;
        }

    public Guid ModelResourceId { get; private set; }
    }
