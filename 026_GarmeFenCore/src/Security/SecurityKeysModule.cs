/*
 * Registers a general key provider and an AES key provider, each built once from fixed strings, as
 * single instances exposed only through their interfaces.
 */
using Pelvazo.Cryptography;
using Pelvazo.DependencyInjection;


namespace GarmeFen.Core.Security
{
	public class SecurityKeysModule : Module
	{
		protected override void Load( ContainerBuilder builder )
		{
			builder.RegisterInstance( _keyProvider )
				.As<IKeyProvider>();

			builder.RegisterInstance( _aesKeyProvider )
				.As<IAesKeyProvider>();
		}


		/// <summary>
		/// Field initializers run at construction, before Load reads these fields.
		/// </summary>
		private readonly IKeyProvider _keyProvider
			= new BasicKeyProvider( "KEY_PLACEHOLDER" );

		private readonly IAesKeyProvider _aesKeyProvider 
			= new BasicAesKeyProvider( "AES_KEY_PLACEHOLDER", "AES_IV_PLACEHOLDER" );
	}
}
