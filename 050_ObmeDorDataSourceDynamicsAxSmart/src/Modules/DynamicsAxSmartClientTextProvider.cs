/*
 * Exposes this module's client text as two collections, read from the smart-client resources and
 * the virtual-companies refresh job resources, through one shared provider registered with the
 * container.
 */
using System;
using System.Collections.Generic;

using Autofac.AttributeExtensions;

using GarmeFen.Core;
using Pelvazo.Web.Core;
using ObmeDor.DataSource.DynamicsAx.Smart.Models;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Modules
{
   [SingleInstance(As=new Type[] { typeof(IClientTextProvider) })]
   public class DynamicsAxSmartClientTextProvider  : IClientTextProvider
   {
      public IEnumerable<ITextCollectionProvider> TextCollectionProviders
      {
         // The getter is an iterator, so every enumeration creates fresh wrapper objects and
         // yields them in this fixed order.
         get
         {
            yield return new ResourceManagerTextCollectionProvider(DynamicsAxSmartText.ResourceManager);
            yield return new ResourceManagerTextCollectionProvider(RefreshVirtualCompaniesJobCodeText.ResourceManager);
         }
      }
   }
}
