using System.IO;
using System.Web;
using System.Web.UI;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// The portal's script manager (the Framework master's ScriptManager1): an ASP.NET AJAX
    /// ScriptManager that also writes the combined script file PelvazoScriptResource serves.
    /// </summary>
    public class PelvazoScriptManager : ScriptManager
    {
        /// <summary>
        /// Writes the script files named in the request's "scripts" value (comma separated,
        /// application-relative .js paths) as one script; names outside the application or not
        /// ending in .js are skipped.
        /// </summary>
        public void OutputCombinedScriptFile(HttpContext context)
        {
            var response = context.Response;
            response.ContentType = "application/javascript";
            var root = Path.GetFullPath(context.Request.PhysicalApplicationPath ?? ".");
            foreach (var name in (context.Request["scripts"] ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!name.EndsWith(".js", StringComparison.OrdinalIgnoreCase))
                    continue;
                var path = Path.GetFullPath(context.Server.MapPath(name.Trim()));
                if (!path.StartsWith(root, StringComparison.OrdinalIgnoreCase) || !File.Exists(path))
                    continue;
                response.WriteFile(path);
                response.Write(";\n");
            }
        }
    }
}
