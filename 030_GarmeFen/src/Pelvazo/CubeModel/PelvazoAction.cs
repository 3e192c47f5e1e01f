/*
 * Immutable description of an action: a name, caption, description, an ActionTypes value and a
 * content string, all fixed by the constructor and exposed only through read-only properties.
 */
using Pelvazo.Olap.Adomd;

namespace Pelvazo.CubeModel {
    public class PelvazoAction : IPelvazoAction {
        private readonly string _name;
        private readonly string _caption;
        private readonly string _description;
        private readonly ActionTypes _actionType;
        private readonly string _content;

        /// <summary>
        /// Stores every argument as given, with no null or empty checks, so a null passed here
        /// comes back unchanged from the matching property.
        /// </summary>
        public PelvazoAction(string name, string caption, string description, ActionTypes actionType, string content) {
            _name = name;
            _caption = caption;
            _description = description;
            _actionType = actionType;
            _content = content;
        }

        public string Name {
            get {
                return _name;
            }
        }

        public string Caption {
            get {
                return _caption;
            }
        }

        public string Description {
            get {
                return _description;
            }
        }

        public ActionTypes ActionType {
            get {
                return _actionType;
            }
        }

        public string Content {
            get {
                return _content;
            }
        }
    }
}
