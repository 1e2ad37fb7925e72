// Stand-in for the GeneXus runtime (outside code, served by no registry): context, data stores, settings and procedure base, written from this program's callers only.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using GeneXus.Cache;
using GeneXus.Configuration;
using Npgsql;

namespace GeneXus.Configuration
{
	public static class Config
	{
		public static string ConfigFileName;
	}
}

namespace GeneXus.Cache
{
	/* No query cache is kept here, so there is nothing to mark stale. */
	public class SmartCacheProvider
	{
		public void SetUpdated( string table ) { }
	}
}

namespace GeneXus.Application
{
	public interface IGxContext
	{
		int Gx_err { get; set; }
		GeneXus.Data.IGxDataStore GetDataStore( string name );
		void CommitDataStores( string callerName );
		void CloseConnections( );
		string GetMessage( string id, string lang );
		void SetDefaultTheme( string theme );
		void SetSubmitInitialConfig( IGxContext context );
	}

	public class GxContext : IGxContext
	{
		static readonly Dictionary<string, string> messages = new Dictionary<string, string> { { "GXM_noupdate", "No record was updated" } };
		internal readonly Dictionary<string, GeneXus.Data.IGxDataStore> dataStores = new Dictionary<string, GeneXus.Data.IGxDataStore>();
		public int Gx_err { get; set; }

		public GeneXus.Data.IGxDataStore GetDataStore( string name )
		{
			dataStores.TryGetValue( name, out GeneXus.Data.IGxDataStore ds );
			return ds;
		}

		public void CommitDataStores( string callerName )
		{
			foreach ( GeneXus.Data.IGxDataStore ds in dataStores.Values ) ds.Commit();
		}

		public void CloseConnections( )
		{
			foreach ( GeneXus.Data.IGxDataStore ds in dataStores.Values ) ds.Close();
		}

		public string GetMessage( string id, string lang )
		{
			return messages.TryGetValue( id, out string text ) ? text : id;
		}

		public void SetDefaultTheme( string theme ) { }

		/* A submitted run uses the caller's data stores' settings on connections of its own. */
		public void SetSubmitInitialConfig( IGxContext context )
		{
			foreach ( KeyValuePair<string, GeneXus.Data.IGxDataStore> ds in ((GxContext)context).dataStores )
			{
				dataStores[ds.Key] = new GeneXus.Data.GxDataStore( ds.Value.ConnectionString );
			}
		}
	}
}

namespace GeneXus.Data
{
	public interface IGxDataStore
	{
		string ConnectionString { get; }
		SmartCacheProvider SmartCacheProvider { get; }
		NpgsqlConnection Connection { get; }
		NpgsqlCommand Command( string sql );
		void Commit( );
		void Close( );
	}

	/* One connection per data store and context; its statements run in an open transaction. */
	public class GxDataStore : IGxDataStore
	{
		public string ConnectionString { get; }
		public SmartCacheProvider SmartCacheProvider { get; } = new SmartCacheProvider();
		NpgsqlConnection connection;
		NpgsqlTransaction transaction;

		public GxDataStore( string connectionString )
		{
			ConnectionString = connectionString;
		}

		public NpgsqlConnection Connection
		{
			get
			{
				if ( connection == null )
				{
					connection = new NpgsqlConnection( ConnectionString );
					connection.Open();
				}
				return connection;
			}
		}

		public NpgsqlCommand Command( string sql )
		{
			NpgsqlConnection conn = Connection;
			if ( transaction == null ) transaction = conn.BeginTransaction();
			return new NpgsqlCommand( sql, conn, transaction );
		}

		public void Commit( )
		{
			transaction?.Commit();
			transaction = null;
		}

		public void Close( )
		{
			connection?.Dispose();
			connection = null;
			transaction = null;
		}
	}

	public static class DataStoreUtil
	{
		/* Reads the appSettings keys "Connection-<DataStore>" of the settings file. */
		public static void LoadDataStores( GeneXus.Application.IGxContext context )
		{
			string file = Config.ConfigFileName ?? System.IO.Path.Combine( AppContext.BaseDirectory, "client.exe.config" );
			foreach ( XElement add in XDocument.Load( file ).Root.Element( "appSettings" ).Elements( "add" ) )
			{
				string key = (string)add.Attribute( "key" );
				if ( key.StartsWith( "Connection-" ) )
				{
					((GeneXus.Application.GxContext)context).dataStores[key.Substring( 11 )] = new GxDataStore( (string)add.Attribute( "value" ) );
				}
			}
		}
	}
}

namespace GeneXus.Procedure
{
	public class GXProcedure
	{
		public GeneXus.Application.IGxContext context;
		public bool IsMain;

		public virtual void initialize( ) { }

		/* The process is ended by its Main; here nothing is left to do. */
		public void exitApplication( ) { }
	}
}
