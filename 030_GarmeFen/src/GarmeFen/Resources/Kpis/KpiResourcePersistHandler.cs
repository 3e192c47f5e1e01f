/*
 * Registers a single Autofac instance as IResourcePersistHandler<Kpi>, reusing the cube-connection
 * persist handler unchanged.
 */
using Autofac.AttributeExtensions;
using System;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;

namespace GarmeFen.Resources.Kpis
{
  [SingleInstance(As = new Type[] { typeof(IResourcePersistHandler<Kpi>) })]
  public class KpiResourcePersistHandler : RequiresACubeConnectionResourcePersistHandler<Kpi>
  {
  }
}
