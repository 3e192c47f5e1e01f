using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Pelvazo.Serialization
{
	/// <summary>
	/// Names a type's earlier full name (optionally with its earlier assembly), so data written
	/// before a type was moved or renamed still reads back.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
	public sealed class PreviousTypeNameAttribute : Attribute
	{
		public PreviousTypeNameAttribute(string typeName)
		{
			TypeName = typeName;
		}

		public string TypeName { get; }
	}

	/// <summary>
	/// Writes type names without version details and resolves written type names back to types,
	/// including names that types had before (see PreviousTypeNameAttribute).
	/// </summary>
	public static class TypeNameCompatibility
	{
		private static readonly ConcurrentDictionary<string, Type> PreviousTypes = new ConcurrentDictionary<string, Type>(StringComparer.Ordinal);

		// ", Version=..., Culture=..., PublicKeyToken=..." inside assembly-qualified names.
		private static readonly Regex AssemblyDetails = new Regex(@",\s*(Version|Culture|PublicKeyToken)=[^,\]]*", RegexOptions.Compiled);

		/// <summary>"Namespace.Type, Assembly", with no version, culture or key, also for generic arguments.</summary>
		public static string SerializationSafeTypeName(this Type type)
		{
			return AssemblyDetails.Replace(type.FullName + ", " + type.Assembly.GetName().Name, string.Empty);
		}

		/// <summary>Records the previous names of every type in assemblies. Throws ReflectionTypeLoadException when an assembly's types cannot all be loaded.</summary>
		public static void RegisterPreviousTypes(IEnumerable<Assembly> assemblies)
		{
			foreach (var type in assemblies.SelectMany(LoadableTypes))
			{
				foreach (PreviousTypeNameAttribute attribute in type.GetCustomAttributes(typeof(PreviousTypeNameAttribute), false))
				{
					PreviousTypes[attribute.TypeName] = type;
					PreviousTypes[TypeNameWithoutAssembly(attribute.TypeName)] = type;
				}
			}
		}

		// Mono 6.8 can't load self-referencing generic types that .NET loads (063's KeyedTemplateExpressions):
		// under Mono those are skipped; elsewhere a type that doesn't load still throws.
		private static IEnumerable<Type> LoadableTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex) when (Type.GetType("Mono.Runtime") != null)
			{
				return ex.Types.Where(t => t != null);
			}
		}

		/// <summary>The type a written name stands for, or null when none is found.</summary>
		public static Type? GetType(string typeName)
		{
			if (string.IsNullOrEmpty(typeName))
				return null;

			if (PreviousTypes.TryGetValue(typeName, out var previous))
				return previous;

			var type = Type.GetType(typeName, false);
			if (type != null)
				return type;

			// The assembly may have been renamed: look for the full name among loaded assemblies.
			var fullName = TypeNameWithoutAssembly(typeName);
			if (PreviousTypes.TryGetValue(fullName, out previous))
				return previous;

			return AppDomain.CurrentDomain.GetAssemblies()
				.Select(a => a.GetType(fullName, false))
				.FirstOrDefault(t => t != null);
		}

		// "A.B, Asm" gives "A.B"; commas inside generic arguments are kept.
		private static string TypeNameWithoutAssembly(string typeName)
		{
			var depth = 0;
			for (var i = 0; i < typeName.Length; i++)
			{
				switch (typeName[i])
				{
					case '[': depth++; break;
					case ']': depth--; break;
					case ',' when depth == 0: return typeName.Substring(0, i).Trim();
				}
			}

			return typeName.Trim();
		}
	}
}
