/*
 * Registers callee methods with default RegisterOptions under URIs whose format item is replaced
 * by the given id; stray braces in a URI make string.Format throw.
 */
using System.Reflection;
using WampSharp.V2;

namespace Pelvazo.Wamp
{
    public class IdRegistrationInterceptor : CalleeRegistrationInterceptor
    {
        private string _id;

        public IdRegistrationInterceptor(string id) : base(new WampSharp.V2.Core.Contracts.RegisterOptions())
        {
            _id = id;
        }

        public override string GetProcedureUri(MethodInfo method)
        {
            return string.Format(base.GetProcedureUri(method), _id);
        }
    }
}
