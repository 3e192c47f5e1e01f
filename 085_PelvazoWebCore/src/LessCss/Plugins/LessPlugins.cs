/*
 * Registers the name autoContrast so that dotless creates an AutoContrast function when a
 * stylesheet calls it.
 */
using System;
using System.Collections.Generic;
using dotless.Core.Parser.Functions;
using dotless.Core.Plugins;

namespace Pelvazo.Web.Core.LessCss.Plugins
{
    public class LessPlugins : IFunctionPlugin
    {
        public Dictionary<string, Type> GetFunctions()
        {
            return new Dictionary<string, Type> {{"autoContrast", typeof(AutoContrast)}};
        }
    }
}
