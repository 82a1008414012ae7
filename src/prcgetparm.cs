/*
 * Looks up one row of the Parametro table by its id and returns that row's value, or an empty
 * string when no row matches. execute seeds the output with an empty string and calls initialize,
 * which builds the data store provider around one-element buffers. executePrivate then opens the
 * cursor, copies the first row's value out of those buffers and closes the cursor.
 * prcgetparm__default supplies the cursor's SQL, binds the id as its only parameter and reads the
 * two columns into the buffers. cleanup closes the context's connections only when IsMain is set,
 * and the constructor clears it, so the caller's connection stays open.
 */
using GeneXus.Data.NTier;
using GeneXus.Programs;
using System;
using System.Data;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Procedure;
namespace GeneXus.Programs {
	public class prcgetparm : GXProcedure {
		public prcgetparm( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsDefault = context.GetDataStore("Default");
		}

		public void execute( string aP0_ParametroId ,
							 out string aP1_ParametroValor )
		{
			this.AV8ParametroId = aP0_ParametroId;
			this.AV9ParametroValor = "" ;
			initialize();
			executePrivate();
			aP1_ParametroValor=this.AV9ParametroValor;
		}

		void executePrivate( )
		{
			/* Using cursor P00012 */
			pr_default.execute(0, new Object[] {AV8ParametroId});
			// Status 101 means the cursor has no current row. The body always breaks, so at most
			// the first matching row is read, and its value replaces the empty default.
			while ( (pr_default.getStatus(0) != 101) )
			{
				A20ParametroId = P00012_A20ParametroId[0] ;
				A21ParametroValor = P00012_A21ParametroValor[0] ;
				AV9ParametroValor = A21ParametroValor;
				break;
			}
			pr_default.close(0);
			cleanup();
		}

		public void cleanup( )
		{
			if ( IsMain )
			{
				context.CloseConnections();
			}
			exitApplication();
		}

		public override void initialize( )
		{
			P00012_A20ParametroId = new string[] {""} ;
			P00012_A21ParametroValor = new string[] {""} ;
			A20ParametroId = "";
			A21ParametroValor = "";
			// The buffer arrays are handed to the provider by reference. Each row it reads is
			// written into their first element, which is where executePrivate picks it up.
			pr_default = new DataStoreProvider(context, new prcgetparm__default(),
				new Object[][] {
					new Object[] {
					P00012_A20ParametroId, P00012_A21ParametroValor
					}
				}
			);
			context.Gx_err = 0;
		}

		private string AV8ParametroId ;
		private string AV9ParametroValor ;
		private string A20ParametroId ;
		private string A21ParametroValor ;
		private IGxDataStore dsDefault ;
		private IDataStoreProvider pr_default ;
		private string[] P00012_A20ParametroId ;
		private string[] P00012_A21ParametroValor ;
	}

	public class prcgetparm__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
			  new ForEachCursor(def[0])
			};
		}

		private static CursorDef[] def;

		private void cursorDefinitions( )
		{
			// def is static, so the definitions are built on the first getCursors call of any
			// instance and shared by every later one.
			if ( def == null )
			{
				Object[] prmP00012 ;
				prmP00012 = new Object[] {
				new Object[] {"@AV8ParametroId",SqlDbType.NVarChar,40,0}
				} ;
				 def = new CursorDef[] {
					 new CursorDef("P00012", "SELECT [ParametroId], [ParametroValor] FROM [Parametro] WITH (NOLOCK) WHERE [ParametroId] = @AV8ParametroId ORDER BY [ParametroId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this, prmP00012, 1, 0,false,true )
				 };
			}
		}

		public void getResults( int cursor ,
								IFieldGetter rslt ,
								Object[] buf )
		{
			switch ( cursor )
			{
						case 0 :
							((string[]) buf[0])[0] = rslt.getString(1, 40);
							((string[]) buf[1])[0] = rslt.getString(2, 256);
							return;
			}
		}

		public void setParameters( int cursor ,
								   IFieldSetter stmt ,
								   Object[] parms )
		{
			switch ( cursor )
			{
						case 0 :
							// Position 1 matches the single @AV8ParametroId entry in prmP00012.
							stmt.SetParameter(1, (string)parms[0]);
							return;
			}
		}

	}

}
