/*
 * Builds a relative URL to the print page. A subclass supplies the first query parameter that
 * names the content, either a resource id or a state pocket key. Options set on the builder follow
 * as key=value pairs. For example, a resource id builder with Option("Scale", 2) gives
 * "~/Pages/Print.aspx?ResourceId=<guid>&Scale=2".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using Pelvazo.Text;
using GarmeFen.Portal.Controls;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Printing
{
	public abstract class PrintUrlBuilder
	{
		#region Fields

		private const string PrintUrlFormatString = "~/Pages/Print.aspx?{0}";

		/// <summary>
		/// Keyed by parameter name, so each name appears at most once in the URL.
		/// </summary>
		private readonly Dictionary<string, string> _options = new Dictionary<string, string>();

		#endregion

		#region Properties

		public string RequestUrl
		{
			get
			{
				string requestUrl = PrintUrlFormatString.FormatWith(ResourceSpecifier);
				// Folds each option onto the URL through AppendParameter; with no options, only
				// the resource specifier follows the "?".
				return _options.Aggregate(requestUrl, AppendParameter);
			}
		}

		protected abstract string ResourceSpecifier { get; }

		#endregion

		#region Methods

		private static string AppendParameter(string requestUrl, KeyValuePair<string, string> urlParameter)
		{
			// Key and value are concatenated as given.
			return requestUrl + "&" + urlParameter.Key + "=" + urlParameter.Value;
		}

		public PrintUrlBuilder Sized(Size<Pixels> size)
		{
			// Sets the Width and Height options from the size, replacing any earlier values for
			// those keys.
			Option("Width", size.Width.ToString());
			Option("Height", size.Height.ToString());
			return this;
		}

		public PrintUrlBuilder Option(string key, int value)
		{
			return Option(key, value.ToPlainString());
		}

		public PrintUrlBuilder Option(string key, string value)
		{
			// The indexer overwrites, so setting the same key twice keeps the last value.
			_options[key] = value;
			return this;
		}

		#endregion
	}

	public class ResourceIdPrintUrlBuilder : PrintUrlBuilder
	{
		#region Fields

		private readonly Guid _resourceId;

		#endregion

		#region Constructors

		public ResourceIdPrintUrlBuilder(Guid resourceId)
		{
			_resourceId = resourceId;
		}

		#endregion

		#region Properties

		protected override string ResourceSpecifier
		{
			// The Guid is concatenated with its default string form.
			get { return "ResourceId=" + _resourceId; }
		}

		#endregion
	}

	public class StatePocketPrintUrlBuilder : PrintUrlBuilder
	{
		#region Fields

		private readonly string _statePocketKey;

		#endregion

		#region Constructors

		public StatePocketPrintUrlBuilder(IStatePocket statePocket) : this(statePocket.StatePocketKey)
		{
		}

		public StatePocketPrintUrlBuilder(string statePocketKey)
		{
			_statePocketKey = statePocketKey;
		}

		#endregion

		#region Properties

		protected override string ResourceSpecifier
		{
			get { return "StatePocketKey=" + _statePocketKey; }
		}
		#endregion
	}
}
