/*
 * Deserializes a stored Chart of Accounts rollup JSON string into a HierarchyAccountRollup. It
 * uses the persistence JSON settings with a custom binder. The binder maps two legacy type names
 * found in the JSON to the current rollup type and to a list of strings. Every other name goes to
 * the default binder.
 */
using Autofac.AttributeExtensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using Pelvazo.JsonSerialization;

namespace ObmeDor.DataSource.DynamicsAx.Smart.ReportingDimensions.ChartOfAccounts
{
	[SingleInstance]
	public class HierarchyAccountRollupDeserializer
	{
		private readonly JsonSerializerSettings _settings;

		private class OldDtoSerializationBinder : DefaultSerializationBinder
		{
			public override Type BindToType( String assemblyName, String typeName )
			{
				// Matches on the full type name only. For unmatched names, the assembly name is
				// passed on to the base binder.
				switch ( typeName )
				{
					case "ObmeDor.ChartOfAccounts.HierarchyAccountRollup":
						return typeof( HierarchyAccountRollup );
					case "System.Collections.Generic.List`1[[ObmeDor.ChartOfAccounts.AccountNumber, ObmeDor.ChartOfAccounts]]":
						return typeof( List<String> );
					default:
						return base.BindToType( assemblyName, typeName );
				}
			}
		}

		public HierarchyAccountRollupDeserializer()
		{
			_settings = JsonSettings.Persistence;
			_settings.SerializationBinder = new OldDtoSerializationBinder( );
		}

		public HierarchyAccountRollup Deserialize( String json )
		{
			return JsonConvert.DeserializeObject<HierarchyAccountRollup>( json, _settings );
		}
	}
}
