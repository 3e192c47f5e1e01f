/*
 * Exposes an optional resource id; the nullable Guid allows for no value.
 */
using System;

namespace Pelvazo.Web.Core
{
    public interface IRequestViewStateInfo
    {
        Guid? ResourceId { get; }
    }
}
