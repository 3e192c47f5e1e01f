using System;
using System.Web.Mvc;

namespace Pelvazo.Web.Core.Model {
	/// <summary>
	/// Indicates this action parameter should use the JSON.Net <see cref="BodyJsonModelBinder"/> instead
	/// of the <see cref="FromBodyAttribute"/>.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false)]
	public class FromJsonNetBodyAttribute : CustomModelBinderAttribute {
		/// <summary>
		/// A new binder is returned on each call; the binder keeps no state.
		/// </summary>
		public override IModelBinder GetBinder() => new BodyJsonModelBinder();
	}
}
