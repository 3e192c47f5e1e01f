/*
 * Finds the public enum types carrying JavaScriptEnumAttribute in the supplied assemblies and
 * pairs each with the attribute's namespace. The assembly scan runs once, on the first read of
 * Enums, and its result is reused after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac.AttributeExtensions;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using Pelvazo.Reflection.Assemblies;

namespace Pelvazo.Web.Core.Enums
{
	[ SingleInstance( As = new[] { typeof( IEnumProvider ) } ) ]
	public class JavaScriptEnumProvider : IEnumProvider
	{
		private readonly Lazy<IReadOnlyList<EnumInfo>> _enums;

		public JavaScriptEnumProvider( IPelvazoAssemblyProvider pelvazoAssemblyProvider )
		{
			// The Lazy defers the scan until the first read of Enums and is thread-safe by
			// default, so concurrent first reads still scan only once.
			_enums = new Lazy<IReadOnlyList<EnumInfo>>( () => FindClientEnums( pelvazoAssemblyProvider ) );
		}

		private static IReadOnlyList<EnumInfo> FindClientEnums( IPelvazoAssemblyProvider pelvazoAssemblyProvider )
		{
			return pelvazoAssemblyProvider
				.Assemblies
				.SelectMany( a => a.ExportedTypes )
				.Where( t => t.IsEnum )
				.Select( t =>
				{
					var attribute = t.GetCustomAttribute<JavaScriptEnumAttribute>( false );

					if ( attribute is null )
					{
						return null!;
					}

					return new EnumInfo
					{
						Namespace = attribute.Namespace,
						EnumType = t
					};
				} )
				.NotNull()
				.ToArray();
		}

		// Each read returns the same cached array, and the first read triggers the scan.
		public IEnumerable<EnumInfo> Enums => _enums.Value;
	}
}
