// Stand-in for the GeneXus runtime's context and data store settings. The data stores are
// SQLite files named in datastores.config beside the program, as "Name=file" lines.
using System;
using System.Collections.Generic;
using System.IO;
using GeneXus.Data;
using Microsoft.Data.Sqlite;
namespace GeneXus.Application {
	public interface IGxContext
	{
		Dictionary<string, IGxDataStore> DataStores { get; }
		LocalUtil localUtil { get; }
		short Gx_err { get; set; }
		IGxDataStore GetDataStore( string name ) ;
		void SetDefaultTheme( string theme ) ;
		void SetSubmitInitialConfig( IGxContext context ) ;
		void CloseConnections( ) ;
	}

	public class GxContext : IGxContext
	{
		public Dictionary<string, IGxDataStore> DataStores { get; } = new Dictionary<string, IGxDataStore>();
		public LocalUtil localUtil { get; } = new LocalUtil();
		public short Gx_err { get; set; }

		public IGxDataStore GetDataStore( string name )
		{
			return DataStores[name];
		}

		public void SetDefaultTheme( string theme )
		{
			// Themes style web pages; a procedure run here shows none.
		}

		public void SetSubmitInitialConfig( IGxContext context )
		{
			// The submitted instance has loaded its own data stores from the same settings, so
			// nothing of the caller's context is carried over.
		}

		public void CloseConnections( )
		{
			foreach ( IGxDataStore ds in DataStores.Values )
			{
				ds.Connection.Close();
			}
		}
	}

	public class LocalUtil
	{
		public string DToC( DateTime date ,
								  int format ,
								  string separator )
		{
			// Format 2 is day, month and two-digit year.
			return date.ToString("dd") + separator + date.ToString("MM") + separator + date.ToString("yy");
		}
	}
}
namespace GeneXus.Data {
	public interface IGxDataStore
	{
		SqliteConnection Connection { get; }
	}

	public class GxDataStore : IGxDataStore
	{
		public SqliteConnection Connection { get; }

		public GxDataStore( string file )
		{
			Connection = new SqliteConnection(new SqliteConnectionStringBuilder {DataSource = file, Mode = SqliteOpenMode.ReadWrite}.ToString());
		}
	}
}
namespace GeneXus.Data.NTier {
	using GeneXus.Application;
	public static class DataStoreUtil
	{
		public static void LoadDataStores( IGxContext context )
		{
			foreach ( string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "datastores.config")) )
			{
				string[] parts = line.Split('=', 2);
				if ( parts.Length == 2 )
				{
					// A relative file name is taken from the working directory.
					context.DataStores[parts[0].Trim()] = new GxDataStore(Path.GetFullPath(parts[1].Trim()));
				}
			}
		}
	}
}
