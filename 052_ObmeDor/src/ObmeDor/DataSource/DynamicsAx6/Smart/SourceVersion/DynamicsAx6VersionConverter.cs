/*
 * Maps the version enum from the transfer model to the local enum, member by member with matching
 * names. It keeps no state, so one shared instance serves everyone.
 */
using System;
using Autofac.AttributeExtensions;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.SourceVersion
{
	[SingleInstance(As = new[] {typeof(IDynamicsAx6VersionConverter)})]
	public class DynamicsAx6VersionConverter : IDynamicsAx6VersionConverter
	{
		public DynamicsAx6Version FromSerializationModel(Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx6Version serializationModel)
		{
			switch (serializationModel)
			{
				case Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx6Version.Unknown:
					return DynamicsAx6Version.Unknown;
				case Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx6Version.RTM:
					return DynamicsAx6Version.RTM;
				case Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx6Version.R2:
					return DynamicsAx6Version.R2;
				case Pelvazo.DataSource.DynamicsAx.Api.Dto.DynamicsAx6Version.R3:
					return DynamicsAx6Version.R3;
				// Any value outside the four listed members, such as an integer cast to the enum,
				// throws here rather than becoming Unknown. A member added to the transfer enum
				// therefore needs its own case.
				default: throw new ArgumentOutOfRangeException("serializationModel", serializationModel, null);
			}
		}
	}
}
