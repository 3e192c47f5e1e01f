/*
 * Fills the format placeholder of each callee proxy procedure URI with the given id, so one
 * interface can target per-id procedures.
 */
using System.Reflection;
using WampSharp.V2;

namespace Pelvazo.Wamp
{
    public class IdProxyInterceptor : CalleeProxyInterceptor
    {
        private readonly string _id;

        public IdProxyInterceptor(string id)
        {
            _id = id;
        }

        public override string GetProcedureUri(MethodInfo method)
        {
            return string.Format(base.GetProcedureUri(method), _id);
        }
    }
}
