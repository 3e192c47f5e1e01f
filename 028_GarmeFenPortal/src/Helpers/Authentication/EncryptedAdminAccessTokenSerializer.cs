/*
 * Registered as a single instance, this serializer passes admin access token creation and reading
 * straight to the generic encrypted token serializer.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core;

namespace GarmeFen.Portal.Helpers.Authentication
{
	[SingleInstance(As = new[] { typeof(IEncryptedAdminAccessTokenSerializer) })]
	public class EncryptedAdminAccessTokenSerializer : IEncryptedAdminAccessTokenSerializer
	{
		private IEncryptedTokenSerializer _genericSerializer;

		public EncryptedAdminAccessTokenSerializer(IEncryptedTokenSerializer genericSerializer)
		{
			_genericSerializer = genericSerializer;
		}

		public string CreateToken(object data, TimeSpan expiryTime)
			=> _genericSerializer.CreateToken(data, expiryTime);

		// The payload is read back as a plain object, so callers must cast it; its type is not
		// checked here.
		public object ReadToken(string token)
			=> _genericSerializer.ReadToken<object>(token);
	}
}
