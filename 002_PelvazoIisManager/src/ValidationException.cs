/*
 * Abstract base for the IIS manager's validation errors; it carries only a message.
 */
using System;

namespace Pelvazo.IisManager
{
    public abstract class ValidationException : Exception
    {
        protected ValidationException(string msg) : base(msg)
        {
        }
    }
}
