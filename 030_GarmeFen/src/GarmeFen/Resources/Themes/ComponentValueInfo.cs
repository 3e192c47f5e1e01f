/*
 * Holds a theme component expression with its evaluated value and caption. Each is computed
 * through an IThemeManager on first read and then cached. Instances built with the parameterless
 * constructor or by deserialization have no manager, because that field is not serialized, so they
 * return only what was assigned.
 */
using System;
using System.Runtime.Serialization;
using Pelvazo.Attributes;
using Pelvazo.Text;

namespace GarmeFen.Resources.Themes
{
	[Serializable]
	[DataContract]
	[UsedInTypeScript]
	public class ComponentValueInfo
	{
		[NonSerialized] private IThemeManager _themeManager;
		[DataMember]
		public string Expression
		{
			get;
			set;
		}

		private string _value;

		[DataMember]
		public string Value
		{
			get
			{
				// An empty result is not cached, so it is evaluated again on the next read.
				if (_value.IsNullOrEmpty() && _themeManager != null)
				{
					_value = _themeManager.EvaluateComponentValue(Expression);
				}

				return _value;
			}
			set { _value = value; }
		}

		private string _caption;

		[DataMember]
		public string Caption
		{
			get
			{
				if (_caption.IsNullOrEmpty() && _themeManager != null)
				{
					_caption = _themeManager.GetComponentValueCaption(Expression);
				}

				return _caption;
			}
			set { _caption = value; }
		}

		public ComponentValueInfo()
		{}

		public ComponentValueInfo([NotNull] string expression, [NotNull] IThemeManager themeManager)
		{
			Expression = expression ?? throw new ArgumentNullException(nameof(expression));
			_themeManager = themeManager ?? throw new ArgumentNullException(nameof(themeManager));
		}

		public ComponentValueInfo ForceEvaluation()
		{
			// Self-assignment runs both getters and stores the results in the backing fields, so
			// serialization captures them while the manager is present.
			Value = Value;
			Caption = Caption;
			return this;
		}
	}
}
