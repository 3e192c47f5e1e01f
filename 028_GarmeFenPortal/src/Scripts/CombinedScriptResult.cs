using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Pelvazo.Web.Core.Scripts;

namespace GarmeFen.Portal.Scripts
{
    /// <summary>
    /// One JavaScript response made of several scripts (a page's client objects, or one script
    /// by id): their contents in the order given, each starting on a new line.
    /// </summary>
    public class CombinedScriptResult : JavaScriptResult
    {
        public CombinedScriptResult(IEnumerable<IScript> scripts)
        {
            Script = string.Join(Environment.NewLine, scripts.Select(script => script.Content));
        }
    }
}
