/*
 * LINQ to SQL entity for the dbo.Language table, marked obsolete, holding a language name key and
 * its resource texts as XML. Each setter raises PropertyChanging before, and PropertyChanged
 * after, a real change, which lets a change-tracking context snapshot the row before it is
 * modified.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;

namespace GarmeFen.Core.Persistence.Sql
{
	[Table (Name="dbo.Language")]
	[Obsolete ("Custom languages are no longer supported")] [SuppressMessage ("Pelvazo.Diagnostics", "PELVAZO0011")]
	public class Language : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private string? _LanguageName;

		private XElement? _ResourceTextXml;

		public Language ()
		{
		}

		/// <summary>
		/// Primary key column: the name identifies the row and cannot be null in the database, even
		/// though the property type allows null.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_LanguageName", DbType="NVarChar(50) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
		public string? LanguageName
		{
			get
			{
				return _LanguageName;
			}
			set
			{
				if ((_LanguageName != value))
				{
					SendPropertyChanging ();
					_LanguageName = value;
					SendPropertyChanged ("LanguageName");
				}
			}
		}
		
		/// <summary>
		/// UpdateCheck.Never leaves this XML column out of the optimistic concurrency check on
		/// update.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ResourceTextXml", DbType="Xml NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public XElement? ResourceTextXml
		{
			get
			{
				return _ResourceTextXml;
			}
			set
			{
				// XElement has no equality operator, so this is a reference check; assigning a new
				// element with the same content still raises both events.
				if ((_ResourceTextXml != value))
				{
					SendPropertyChanging ();
					_ResourceTextXml = value;
					SendPropertyChanged ("ResourceTextXml");
				}
			}
		}
		public event PropertyChangingEventHandler? PropertyChanging;
		public event PropertyChangedEventHandler? PropertyChanged;
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
		protected virtual void SendPropertyChanging ()
		{
			if (PropertyChanging != null) 
			{
				PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
		protected virtual void SendPropertyChanged (string propertyName)
		{
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs (String.Empty);
	}
}
