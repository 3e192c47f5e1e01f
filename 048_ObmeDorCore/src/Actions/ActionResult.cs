/*
 * Models the outcome of an action as one of three concrete result types, each fixing its
 * ActionResultType and returning the message it was built with. WasSuccessful is derived from
 * Result alone, so a warning still counts as success.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.Actions
{
    [UsedInTypeScript]
    [Serializable]
    public abstract class ActionResult
    {
        /// <summary>
        /// False only for Failed; both Success and Warning give true.
        /// </summary>
        public bool WasSuccessful
        {
            get { return Result != ActionResultType.Failed; }
        }
        public abstract ActionResultType Result { get; }
        public abstract string Message { get; }

        /// <summary>
        /// Subclasses supply Result and Message; each one here stores its message in a readonly
        /// field at construction.
        /// </summary>
        protected ActionResult() { }
    }

    [Serializable]
    public class FailedActionResult : ActionResult
    {
        private readonly string _message;

        public FailedActionResult(string message)
        {
            _message = message;
        }

        public override ActionResultType Result { get { return ActionResultType.Failed; } }
        public override string Message { get { return _message; } }
    }

    [Serializable]
    public class SuccessfulActionResult : ActionResult
    {
        private readonly string _message;

        public SuccessfulActionResult(string message)
        {
            _message = message;
        }

        public override ActionResultType Result { get { return ActionResultType.Success; } }
        public override string Message { get { return _message; } }
    }

    [Serializable]
    public class WarningActionResult : ActionResult
    {
        private readonly string _message;

        public WarningActionResult(string message)
        {
            _message = message;
        }

        public override ActionResultType Result { get { return ActionResultType.Warning; } }
        public override string Message { get { return _message; } }
    }
}
