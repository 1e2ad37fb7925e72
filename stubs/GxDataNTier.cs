// Stand-in for the GeneXus runtime (outside code, served by no registry): cursors over PostgreSQL through Npgsql, written from this program's callers only.
using System;
using System.Collections.Generic;
using GeneXus.Application;
using Npgsql;
using NpgsqlTypes;

namespace GeneXus.Data.NTier
{
	public enum GXType { Int16, Int64, Char, VarChar, LongVarChar, Date, DateTime }

	public class ParDef
	{
		public readonly string Name;
		public readonly GXType Type;
		public bool Nullable;

		public ParDef( string name, GXType type, int length, int decimals )
		{
			Name = name;
			Type = type;
		}
	}

	public class CursorDef
	{
		public readonly string Name, SQL;
		public readonly Object[] Parms;

		public CursorDef( string name, string sql, Object[] parms )
		{
			Name = name;
			SQL = sql;
			Parms = parms;
		}
	}

	public class Cursor
	{
		public readonly CursorDef Def;
		public Cursor( CursorDef def ) { Def = def; }
	}

	public class ForEachCursor : Cursor
	{
		public ForEachCursor( CursorDef def ) : base( def ) { }
	}

	public class UpdateCursor : Cursor
	{
		public UpdateCursor( CursorDef def ) : base( def ) { }
	}

	public interface IFieldGetter
	{
		long getLong( int col );
		short getShort( int col );
		string getString( int col, int length );
		string getVarchar( int col );
		DateTime getGXDate( int col );
		DateTime getGXDateTime( int col );
		bool wasNull( int col );
	}

	public interface IDataStoreHelper
	{
		Cursor[] getCursors( );
		void getResults( int cursor, IFieldGetter rslt, Object[] buf );
	}

	public interface IDataStoreProvider
	{
		void execute( int cursor );
		void execute( int cursor, Object[] parms );
		void readNext( int cursor );
		int getStatus( int cursor );
		void close( int cursor );
	}

	/* A row read from the database; columns are 1-based and NULL reads as 0, "" or DateTime.MinValue. */
	class FieldGetter : IFieldGetter
	{
		readonly Object[] row;
		public FieldGetter( Object[] row ) { this.row = row; }
		public bool wasNull( int col ) { return row[col - 1] is DBNull; }
		public long getLong( int col ) { return wasNull( col ) ? 0 : Convert.ToInt64( row[col - 1] ); }
		public short getShort( int col ) { return wasNull( col ) ? (short)0 : Convert.ToInt16( row[col - 1] ); }
		public string getString( int col, int length ) { return wasNull( col ) ? "" : Convert.ToString( row[col - 1] ); }
		public string getVarchar( int col ) { return getString( col, 0 ); }
		public DateTime getGXDate( int col ) { return getGXDateTime( col ).Date; }

		public DateTime getGXDateTime( int col )
		{
			Object value = row[col - 1];
			return value is DateOnly d ? d.ToDateTime( TimeOnly.MinValue ) : wasNull( col ) ? DateTime.MinValue : (DateTime)value;
		}
	}

	/* Runs statement i of the helper with buffers[i]: a select reads all its rows at execute, and
	   each readNext puts the next row into the buffers (status 0) until the end (status 101). An
	   insert or update that touches no row gives status 1. */
	public class DataStoreProvider : IDataStoreProvider
	{
		readonly IGxContext context;
		readonly IDataStoreHelper helper;
		readonly Object[][] buffers;
		readonly Cursor[] cursors;
		readonly List<Object[]>[] rows;
		readonly int[] position, status;

		public DataStoreProvider( IGxContext context, IDataStoreHelper helper, Object[][] buffers )
		{
			this.context = context;
			this.helper = helper;
			this.buffers = buffers;
			cursors = helper.getCursors();
			rows = new List<Object[]>[cursors.Length];
			position = new int[cursors.Length];
			status = new int[cursors.Length];
		}

		public void execute( int cursor )
		{
			execute( cursor, new Object[] {} );
		}

		public void execute( int cursor, Object[] parms )
		{
			using NpgsqlCommand cmd = context.GetDataStore( "Default" ).Command( cursors[cursor].Def.SQL );
			int v = 0;
			foreach ( ParDef par in cursors[cursor].Def.Parms )
			{
				bool isNull = par.Nullable && (bool)parms[v++];
				Object value = parms[v++];
				NpgsqlParameter prm = cmd.Parameters.AddWithValue( par.Name, isNull || value is DateTime dt && dt == DateTime.MinValue ? DBNull.Value : value );
				if ( par.Type == GXType.Date ) prm.NpgsqlDbType = NpgsqlDbType.Date;
			}
			if ( cursors[cursor] is UpdateCursor )
			{
				status[cursor] = cmd.ExecuteNonQuery() == 0 ? 1 : 0;
				return;
			}
			rows[cursor] = new List<Object[]>();
			using ( NpgsqlDataReader reader = cmd.ExecuteReader() )
			{
				while ( reader.Read() )
				{
					Object[] row = new Object[reader.FieldCount];
					reader.GetValues( row );
					rows[cursor].Add( row );
				}
			}
			position[cursor] = -1;
			readNext( cursor );
		}

		public void readNext( int cursor )
		{
			position[cursor]++;
			status[cursor] = position[cursor] < rows[cursor].Count ? 0 : 101;
			if ( status[cursor] == 0 )
			{
				helper.getResults( cursor, new FieldGetter( rows[cursor][position[cursor]] ), buffers[cursor] );
			}
		}

		public int getStatus( int cursor )
		{
			return status[cursor];
		}

		public void close( int cursor )
		{
			rows[cursor] = null;
		}
	}
}
