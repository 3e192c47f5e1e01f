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

		/// <summary>
		/// What the controller's work locks on (KpiController, PivotTableController): the state pocket's mutex unless
		/// a controller shares a wider lock (CellSetController: its resource view state).
		/// </summary>
		public virtual object ControllerMutex => StatePocket.Mutex;

		public virtual void HandleServerCommand(string arguments)
		{
		}

		/// <summary>
		/// Records in the pocket the type of the controller that serves it, before anything else reads from it.
		/// </summary>
		public static void RegisterInStatePocket(IStatePocket statePocket, System.Type controllerType)
		{
			statePocket[ControllerTypeKey] = controllerType;
		}

		/// <summary>
		/// A controller of the type <see cref="RegisterInStatePocket"/> recorded in the (existing) pocket, made for its key.
		/// </summary>
		public static Controller FromStatePocketKey(string statePocketKey)
		{
			var controllerType = (System.Type)StaticStatePocketProvider.GetExisting(statePocketKey)[ControllerTypeKey];
			return (Controller)System.Activator.CreateInstance(controllerType, statePocketKey);
		}

		private const string ControllerTypeKey = "ControllerType";
	}
}
