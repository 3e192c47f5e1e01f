/*
 * Exception for a resource whose type differs from the one expected. It keeps the resource id and
 * both types, and builds its message from them.
 */
namespace GarmeFen.Core.Resources
{
    using System;

    [Serializable]
    public class InvalidResourceTypeException : Exception
    {
        /// <summary>
        /// The message is built in the base constructor call from the arguments, because that call
        /// runs before this body sets the properties.
        /// </summary>
        public InvalidResourceTypeException(Guid id, Type expectedType, Type actualType)
            : base(GenerateMessage(id, expectedType, actualType))
        {
            Id = id;
            ExpectedType = expectedType;
            ActualType = actualType;
        }

        #region Properties

        public Guid Id { get; private set; }

        public Type ExpectedType { get; private set; }

        public Type ActualType { get; private set; }

        #endregion

        #region Methods
        
        /// <summary>
        /// Joins the three values into a multi-line message with CRLF line breaks.
        /// </summary>
        private static string GenerateMessage(Guid id, Type expectedType, Type actualType) =>
            $"The resource is not of the expected type:\r\nId: {id}\r\nExpected type: {expectedType}\r\nActual type: {actualType}";
         
        #endregion
    }
}
