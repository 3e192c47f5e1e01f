/*
 * Gives a model server factory whose default type is NullResource and whose default server is a
 * new NullResource carrying a localized cannot-create-server error description.
 */
using System;


using GarmeFen.Core.Localization;

namespace GarmeFen.Core.Resources.DataSources
{
	public class NullModelServerFactory : IModelServerFactory
	{
		public Type DefaultModelServerType
		{
			get
			{
				return typeof( NullResource );
			}
		}

		public Resource CreateDefault()
		{
			return new NullResource() { Description = new LocalizableString( CoreConnectionText.Error_CannotCreateModelServer ) };
		}
	}
}
