// Stand-in for the GeneXus runtime's data access layer: it runs the procedures' own SQL on the
// SQLite file of the data store "Default", dropping only the SQL Server table hint WITH (NOLOCK).
using System;
using System.Data;
using GeneXus.Application;
using Microsoft.Data.Sqlite;
namespace GeneXus.Data.NTier {
	[Flags]
	public enum GxErrorMask
	{
		GX_NOMASK = 1,
		GX_MASKLOOPLOCK = 2
	}

	public interface IFieldGetter
	{
		long getLong( int col ) ;
		short getShort( int col ) ;
		string getString( int col , int length ) ;
		DateTime getGXDate( int col ) ;
		bool wasNull( int col ) ;
	}

	public interface IFieldSetter
	{
		void SetParameter( int pos , Object value ) ;
	}

	public interface IDataStoreHelper
	{
		ICursor[] getCursors( ) ;
		void getResults( int cursor , IFieldGetter rslt , Object[] buf ) ;
		void setParameters( int cursor , IFieldSetter stmt , Object[] parms ) ;
	}

	public abstract class DataStoreHelperBase
	{
	}

	public interface IDataStoreProvider
	{
		void execute( int cursor , Object[] parms ) ;
		int getStatus( int cursor ) ;
		void readNext( int cursor ) ;
		void close( int cursor ) ;
	}

	public class CursorDef
	{
		public string stmt ;
		public Object[] parmdefs ;

		public CursorDef( string name ,
								string stmt ,
								bool hold ,
								GxErrorMask errMask ,
								bool blobs ,
								IDataStoreHelper parent ,
								Object[] parmdefs ,
								int fetchSize ,
								int timeout ,
								bool cached ,
								bool single )
		{
			this.stmt = stmt;
			this.parmdefs = parmdefs;
		}
	}

	public interface ICursor
	{
	}

	// The state of one run of a cursor; its definition is shared.
	public abstract class Cursor : ICursor, IFieldGetter, IFieldSetter
	{
		public CursorDef def ;
		public SqliteCommand command ;
		public SqliteDataReader reader ;
		public int status ;

		protected Cursor( CursorDef def )
		{
			this.def = def;
		}

		public void SetParameter( int pos ,
										  Object value )
		{
			if ( value is DateTime )
			{
				value = ((DateTime)value).ToString("yyyy-MM-dd");
			}
			command.Parameters.AddWithValue((string)((Object[])def.parmdefs[pos-1])[0], value);
		}

		public long getLong( int col )
		{
			return reader.GetInt64(col-1);
		}

		public short getShort( int col )
		{
			return reader.GetInt16(col-1);
		}

		public string getString( int col ,
										 int length )
		{
			return wasNull(col) ? "" : reader.GetString(col-1);
		}

		public DateTime getGXDate( int col )
		{
			return wasNull(col) ? DateTime.MinValue : reader.GetDateTime(col-1);
		}

		public bool wasNull( int col )
		{
			return reader.IsDBNull(col-1);
		}

		public void close( )
		{
			reader?.Dispose();
			command?.Dispose();
			reader = null;
			command = null;
		}
	}

	public class ForEachCursor : Cursor
	{
		public ForEachCursor( CursorDef def ) : base(def)
		{
		}
	}

	public class DataStoreProvider : IDataStoreProvider
	{
		private IGxContext context ;
		private IDataStoreHelper helper ;
		private Object[][] buffers ;
		private Cursor[] cursors ;

		public DataStoreProvider( IGxContext context ,
										  IDataStoreHelper helper ,
										  Object[][] buffers )
		{
			this.context = context;
			this.helper = helper;
			this.buffers = buffers;
			cursors = (Cursor[])helper.getCursors();
		}

		public void execute( int cursor ,
									Object[] parms )
		{
			SqliteConnection connection = context.GetDataStore("Default").Connection;
			if ( connection.State != ConnectionState.Open )
			{
				connection.Open();
			}
			Cursor c = cursors[cursor];
			c.close();
			c.command = connection.CreateCommand();
			c.command.CommandText = c.def.stmt.Replace(" WITH (NOLOCK)", "");
			helper.setParameters(cursor, c, parms);
			c.reader = c.command.ExecuteReader();
			readNext(cursor);
		}

		public void readNext( int cursor )
		{
			Cursor c = cursors[cursor];
			c.status = c.reader.Read() ? 0 : 101;
			if ( c.status == 0 )
			{
				helper.getResults(cursor, c, buffers[cursor]);
			}
		}

		public int getStatus( int cursor )
		{
			return cursors[cursor].status;
		}

		public void close( int cursor )
		{
			cursors[cursor].close();
		}
	}
}
