/*
 * Supplies a sequence of MVC controller descriptors.
 */
using System.Collections.Generic;
using System.Web.Mvc;

namespace Pelvazo.Web.Core.Api
{
    public interface IControllerDescriptorProvider
    {
        IEnumerable<ControllerDescriptor> ControllerDescriptors { get; }
    }
}
