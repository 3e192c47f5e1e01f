/*
 * Serves one script by id. The script is looked up among all assembly scripts and wrapped so that
 * its content starts with a comment naming its action URL. It is then returned through
 * CombinedScriptResult. Session state is disabled for every action.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.SessionState;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Scripts;
using Pelvazo.Collections;
using Pelvazo.Query;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Routing;
using Pelvazo.Web.Core.Scripts;
using IScript = Pelvazo.Web.Core.Scripts.IScript;

namespace GarmeFen.Portal.Controllers
{
	[PelvazoRoute(null, LowLogLevel = true)]
	[Minify]
	[SessionState(SessionStateBehavior.Disabled)]
	public class JavaScriptController : Controller
	{
		private AllAssemblyScripts allScripts;

		public JavaScriptController(AllAssemblyScripts allScripts)
		{
			this.allScripts = allScripts;
		}
		
		[PelvazoRoute("script/{*id}", AllowPreStartup = true, AllowAnonymous = true)]
		[CacheForever("id", "hash")]
		public JavaScriptResult Script(string id)
		{
			return new CombinedScriptResult(SingleScript(id));
		}

		/// <summary>
		/// Linear search in which the first match wins on duplicate ids; an unknown id throws
		/// NotFoundException instead of returning an empty result.
		/// </summary>
		private IEnumerable<IScript> SingleScript(string id)
		{
			var script = allScripts.FirstOrDefault(s => s.Id == id);
			if (script == null)
			{
				throw new NotFoundException("Script not found: " + id);
			}
			// Url.Action rebuilds this script's route URL for the id, and it is used only in the
			// header comment.
			return script.Maybe().Select(s => new CommentedScript(s, Url.Action("Script", new { id })));
		}


		/// <summary>
		/// Changes only Content; Id, Dependencies and Hash come from the wrapped script, so the
		/// hash does not cover the added header line.
		/// </summary>
		class CommentedScript : IScript
		{
			private IScript script;
			private string scriptUrl;

			public CommentedScript(IScript script, string scriptUrl)
			{
				this.script = script;
				this.scriptUrl = scriptUrl;
			}

			public string Id => script.Id;
			public string Content => "// From http://localhost" + scriptUrl + System.Environment.NewLine + script.Content;

			public IEnumerable<string> Dependencies => script.Dependencies;

			public string Hash()
			{
				return script.Hash();
			}
		}
	}
}
