/*
 * Wraps several action results so they can be shown as one outcome, re-reading the sequence on
 * each property access.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Actions;
using Pelvazo.Text;

namespace ObmeDor.UI.Models
{
    public class AggregateActionResultViewModel
    {
        private readonly IEnumerable<ActionResult> actionResults;

        public AggregateActionResultViewModel(IEnumerable<ActionResult> actionResults)
        {
            this.actionResults = actionResults;
        }

        public string Message => this.actionResults.Select(ar => ar.Message).Join(System.Environment.NewLine);

        /// <summary>
        /// An empty sequence counts as successful, because All is true when there are no results.
        /// </summary>
        public bool WasSuccessful => this.actionResults.All(ar => ar.WasSuccessful);

    }
}
