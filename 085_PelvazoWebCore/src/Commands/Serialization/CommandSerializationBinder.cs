/*
 * Resolves type names found in serialized commands, with two gates around an unrestricted inner
 * binder. First, at least one binding checker must accept the raw assembly and type names before
 * the inner binder is asked for a type. Second, at least one type checker must accept the resolved
 * Type. Either failure throws ArgumentException. Mapping a type back to names is passed straight
 * to the inner binder.
 */
using System;
using System.Collections.Generic;
using Serilog;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Commands.Serialization
{
    public class CommandSerializationBinder : ICommandSerializationBinder
    {
        private readonly IUnsafeSerializationBinder _unsafeSerializationBinder;
        private readonly IEnumerable<ICommandTypeBindingChecker> _typeBindingCheckers;
        private readonly IEnumerable<ICommandTypeChecker> _typeCheckers;
        private readonly ILogger _logger;

        public CommandSerializationBinder(IUnsafeSerializationBinder unsafeSerializationBinder, IEnumerable<ICommandTypeBindingChecker> typeBindingCheckers, IEnumerable<ICommandTypeChecker> typeCheckers, ILogger logger)
        {
            _unsafeSerializationBinder = unsafeSerializationBinder;
            _typeBindingCheckers = typeBindingCheckers;
            _typeCheckers = typeCheckers;
            _logger = logger;
        }

        public Type BindToType(string assemblyName, string typeName)
        {
            _logger.Debug("Attempting to deserialize type {AssemblyName} {TypeName}", assemblyName, typeName);
            // This runs before resolution, so a rejected name is never handed to the inner binder.
            if (_typeBindingCheckers.None(c => c.AllowTypeToBind(assemblyName, typeName)))
            {
                throw new ArgumentException("Cannot find type for " + typeName + ", " + assemblyName + ".");
            }

            var type = _unsafeSerializationBinder.BindToType(assemblyName, typeName);

            // This second check sees the resolved Type, so it can use attributes and inheritance
            // that the name alone does not show.
            if (_typeCheckers.None(c => c.AllowType(type)))
            {
                throw new ArgumentException("Cannot deserialize type " + typeName + ", " + assemblyName);   
            }

            return type;
        }

        public void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            // Only incoming names are filtered; outgoing type names are not checked.
            _unsafeSerializationBinder.BindToName(serializedType, out assemblyName, out typeName);
        }
    }
}
