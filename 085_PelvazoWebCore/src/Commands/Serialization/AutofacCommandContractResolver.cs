/*
 * Lets Json.NET create command objects through the DI container so their constructor dependencies
 * are filled. Non-command types, and commands the container does not register, keep Json.NET's
 * default creation.
 */
using System;
using Newtonsoft.Json.Serialization;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Commands;

namespace Pelvazo.Web.Core.Commands.Serialization
{
    public class AutofacCommandContractResolver : DefaultContractResolver
    {
        private readonly IComponentContext _container;

        public AutofacCommandContractResolver(IComponentContext container)
        {
            _container = container;
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            var contract = base.CreateObjectContract(objectType);
            if (typeof(ICommandBase).IsAssignableFrom(objectType)
                && _container.IsRegistered(objectType))
            {
                // Resolution runs each time an object is created, not when the contract is built;
                // objectType is captured for that.
                contract.DefaultCreator = () => _container.Resolve(objectType);
            }
            return contract;
        }
    }
}
