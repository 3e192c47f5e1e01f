using System;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Security;
using System.Security.Permissions;

public class AssemblyInfo
{
	public const string Company = "Pelvazo Technology Pty Ltd";
	public const string Product = "Pelvazo Business Intelligence";
	public const string Copyright = "Copyright Â© Pelvazo Technology Pty. Ltd. 2016";
	public const string Trademark = "Pelvazo Business Intelligence";
	public const string Version = "2026.7.313";
	public const string InformationalVersion = "2026.7.313+8fd2cd33469";
}

internal class ThisAssembly
{
	public class Git
	{
		public const bool IsDirty = true;
		public const string IsDirtyString = "true";
		public const string Branch = "releases/2026.07";
		public const string FullBranch = "$GitFullBranch$";
		public const string BranchEscaped = "releases-2026-07";
		public const string Commit = "8fd2cd33469";
		public const string Sha = "8fd2cd334694aa752fb8c27ab48d0d1e44516f7d";
		public const string Commits = "313";
		public const string Tag = "v2026.7-314-g8fd2cd33469";
		public const string BaseTag = "v2026.7";
		public class SemVer
		{
			public const string Major = "2026";
			public const string Minor = "7";
			public const string Patch = "313";
			public const string Label = "";
			public const string DashLabel = "";
			public const string Source = "File";
		}
		public class BaseVersion
		{
			public const string Major = "2026";
			public const string Minor = "7";
			public const string Patch = "0";
		}
	}
}
