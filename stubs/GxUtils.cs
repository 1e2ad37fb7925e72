// Stand-in for the GeneXus runtime (outside code, served by no registry): text, number, date and collection helpers, written from this program's callers only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using GeneXus.Application;

namespace GeneXus.Utils
{
	public static class GXUtil
	{
		public static void SaveToEventLog( string source, Exception e )
		{
			Console.Error.WriteLine( source + ": " + e.Message );
		}
	}

	public static class StringUtil
	{
		/* Right-aligned in a fixed width; a number that does not fit gives asterisks. */
		public static string Str( decimal value, int length, int decimals )
		{
			string text = value.ToString( "F" + decimals, CultureInfo.InvariantCulture );
			return text.Length > length ? new string( '*', length ) : text.PadLeft( length );
		}

		public static string Trim( string text ) { return text.Trim(); }
		public static int StrCmp( string a, string b ) { return string.CompareOrdinal( a, b ); }
		public static string NewLine( ) { return Environment.NewLine; }
	}

	public static class NumberUtil
	{
		/* 0 for a blank or non-numeric text. */
		public static decimal Val( string text, string decimalPoint )
		{
			NumberFormatInfo format = new NumberFormatInfo { NumberDecimalSeparator = decimalPoint };
			return decimal.TryParse( text.Trim(), NumberStyles.Float, format, out decimal value ) ? value : 0;
		}
	}

	public static class DateTimeUtil
	{
		public static DateTime Today( IGxContext context ) { return DateTime.Today; }
	}

	[AttributeUsage( AttributeTargets.Field )]
	public class ObjectCollectionAttribute : Attribute
	{
		public Type ItemType { get; set; }
	}

	public interface IGxCollection
	{
		int Count { get; }
		Object Item( int index );
		void Add( Object item, int index );
		void Clear( );
		bool FromXml( string xml, string name );
	}

	/* 1-based; Add with index 0 appends. */
	public class GxSimpleCollection : IGxCollection
	{
		protected readonly List<Object> items = new List<Object>();
		public int Count { get { return items.Count; } }
		public Object Item( int index ) { return items[index - 1]; }
		public void Add( Object item, int index ) { if ( index == 0 ) items.Add( item ); else items.Insert( index - 1, item ); }
		public void Clear( ) { items.Clear(); }
		public virtual bool FromXml( string xml, string name ) { throw new NotSupportedException(); }
	}

	/* A collection of structured items, read from and written to XML: one element per item, named
	   itemXmlName, in the namespace xmlNamespace. */
	public class GxObjectCollection : GxSimpleCollection
	{
		readonly string itemXmlName, xmlNamespace;
		readonly XmlSerializer serializer;

		public GxObjectCollection( IGxContext context, string itemXmlName, string xmlNamespace, string itemTypeName, string typeNamespace )
		{
			this.itemXmlName = itemXmlName;
			this.xmlNamespace = xmlNamespace;
			Type itemType = AppDomain.CurrentDomain.GetAssemblies().Select( a => a.GetType( typeNamespace + "." + itemTypeName ) ).First( t => t != null );
			serializer = new XmlSerializer( itemType, new XmlRootAttribute( itemXmlName ) { Namespace = xmlNamespace } );
		}

		/* Replaces the items with those of the XML; false when the text is not XML. */
		public override bool FromXml( string xml, string name )
		{
			Clear();
			try
			{
				foreach ( XElement item in XElement.Parse( xml ).Elements( XName.Get( itemXmlName, xmlNamespace ) ) )
				{
					items.Add( serializer.Deserialize( item.CreateReader() ) );
				}
				return true;
			}
			catch ( System.Xml.XmlException )
			{
				return false;
			}
		}

		public string ToXml( string name, string nameSpace )
		{
			XElement root = new XElement( XName.Get( name, nameSpace ) );
			foreach ( Object item in items )
			{
				StringWriter text = new StringWriter();
				serializer.Serialize( text, item );
				root.Add( XElement.Parse( text.ToString() ) );
			}
			return root.ToString( SaveOptions.DisableFormatting );
		}
	}
}
