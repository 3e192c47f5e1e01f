// Stand-in for owin.dll (not served here): the OWIN application builder interface, written from this
// code base's uses (084 maps its WAMP transport on it; hosts build the pipeline from it).
using System;
using System.Collections.Generic;

namespace Owin
{
    /// <summary>Collects the middleware of an OWIN pipeline and builds it into one application delegate.</summary>
    public interface IAppBuilder
    {
        /// <summary>Shared settings of the pipeline, handed on to branches made by <see cref="New"/>.</summary>
        IDictionary<string, object> Properties { get; }

        /// <summary>Adds a middleware (a <c>Func&lt;AppFunc, AppFunc&gt;</c> or a middleware type) to the end of the pipeline.</summary>
        IAppBuilder Use(object middleware, params object[] args);

        /// <summary>Builds the pipeline into a delegate of the given type (<c>Func&lt;IDictionary&lt;string, object&gt;, Task&gt;</c>).</summary>
        object Build(Type returnType);

        /// <summary>A new, empty builder sharing these properties, for a branch of the pipeline.</summary>
        IAppBuilder New();
    }
}
