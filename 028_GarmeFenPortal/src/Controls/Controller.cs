namespace GarmeFen.Portal.Controls
{
	/// <summary>
	/// Base of the Web Forms controls' controllers (not MVC's): the control's state pocket in the
	/// session under its key, and the server commands the client sends (none by default).
	/// The key alone requires the pocket to exist already; with <c>allowInitialize</c> a missing one
	/// is created.
	/// </summary>
	public abstract class Controller : IController
	{
		protected Controller(string statePocketKey)
		{
			StatePocket = new SessionStatePocket(statePocketKey);
		}

		protected Controller(string statePocketKey, bool allowInitialize)
		{
			StatePocket = new SessionStatePocket(statePocketKey, allowInitialize);
		}

		public IStatePocket StatePocket { get; }

		public virtual void HandleServerCommand(string arguments)
		{
		}
	}
}
