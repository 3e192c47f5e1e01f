/*
 * Compiles MDX through MdxParser; on any failure it logs the MDX text at Information level, then
 * rethrows the exception unchanged.
 */
using Serilog;
using System;
using Pelvazo.Mdx.MdxClass;
using Pelvazo.Mdx.Parser;

namespace GarmeFen.Resources.Query
{
	public static class LoggingMdxParser
	{
		public static IMdxObject Compile(string mdx)
		{
			try
			{
				return MdxParser.Compile(mdx);
			}
			catch (Exception x)
			{
				Log.Logger.ForContext("Mdx", mdx).Information(x, "MDX parsing failed");

				throw;
			}
		}
	}
}
