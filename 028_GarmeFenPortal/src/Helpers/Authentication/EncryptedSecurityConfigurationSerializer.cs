/*
 * Single-instance wrapper that narrows the generic encrypted token serializer to security
 * configuration view models. CreateToken encrypts a model with an expiry, and ReadToken decodes a
 * token back into that model type.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Portal.Models;

namespace GarmeFen.Portal.Helpers.Authentication
{
	[SingleInstance(As = new[] { typeof(IEncryptedSecurityConfigurationSerializer) })]
	public class EncryptedSecurityConfigurationSerializer : IEncryptedSecurityConfigurationSerializer
	{
		private IEncryptedTokenSerializer _genericSerializer;

		public EncryptedSecurityConfigurationSerializer(IEncryptedTokenSerializer genericSerializer)
		{
			_genericSerializer = genericSerializer;
		}

		// The expiry is passed through unchanged; the generic serializer decides how it is
		// applied.
		public string CreateToken(SecurityConfigurationViewModel data, TimeSpan expiryTime)
			=> _genericSerializer.CreateToken(data, expiryTime);

		public SecurityConfigurationViewModel ReadToken(string token)
			=> _genericSerializer.ReadToken<SecurityConfigurationViewModel>(token);
	}
}
