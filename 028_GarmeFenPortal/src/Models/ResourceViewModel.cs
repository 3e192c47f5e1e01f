/*
 * Base for resource view models, holding the view-state key given at construction; only the class
 * itself can change it afterwards.
 */
using Newtonsoft.Json;

namespace GarmeFen.Portal.Models
{
    public abstract class ResourceViewModel
    {
        protected ResourceViewModel(string viewStateKey)
        {
            ViewStateKey = viewStateKey;
        }

        public string ViewStateKey { get; private set; }
    }
}
