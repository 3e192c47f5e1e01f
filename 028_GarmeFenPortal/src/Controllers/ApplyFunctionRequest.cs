/*
 * Bundles a state pocket key with string field values and query parameter view models, each keyed
 * by name.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Portal.QueryDesign;

namespace GarmeFen.Portal.Controllers
{
    [UsedInTypeScript]
    public record ApplyFunctionRequest(string StackStatePocketKey, Dictionary<string, string> FieldValues, Dictionary<string, QueryParameterViewModel> Parameters);
}
