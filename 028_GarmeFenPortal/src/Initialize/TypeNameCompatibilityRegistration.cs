/*
 * At container start, registers earlier type names for the Pelvazo assemblies so serialized data
 * using them still resolves. Only type-load failures are logged, and only the first loader
 * exception is logged.
 */
using System.Linq;
using System.Reflection;
using Autofac.AttributeExtensions;
using Serilog;
using Pelvazo.DependencyInjection;
using Pelvazo.Reflection.Assemblies;
using Pelvazo.Serialization;


namespace GarmeFen.Portal.Initialize
{
	[SingleInstance(As = new[] { typeof (IStartable) })]
	internal class TypeNameCompatibilityRegistration : IStartable
	{
		private readonly IPelvazoAssemblyProvider _pelvazoAssemblyProvider;

		public TypeNameCompatibilityRegistration(IPelvazoAssemblyProvider pelvazoAssemblyProvider)
		{
			_pelvazoAssemblyProvider = pelvazoAssemblyProvider;
		}

		public void Start()
		{
			try
			{
				TypeNameCompatibility.RegisterPreviousTypes(_pelvazoAssemblyProvider.Assemblies);
			}
			catch (ReflectionTypeLoadException ex)
			{
				if (ex.LoaderExceptions.Length > 0)
					Log.Fatal(ex.LoaderExceptions.First(), "Error registering previous type names.");

				// Rethrowing with throw keeps the original stack trace, and it lets startup fail.
				throw;
			}
		}
	}
}
