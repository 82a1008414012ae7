/*
 * Builds a text report of daily summary states for one company over the last 365 days. A call
 * starts by sending an HTTP GET to a report-consulting page, using a base URL and host read
 * through prcgetparm. It then reads the company's billing start date and walks back one day at a
 * time from yesterday. For each date on or after that start, it reads the summary history state
 * and appends a message line for certain states. The per-row arrays are filled by the
 * chequeoreportes365dias__default helper, whose cursor order must match the buffers set up in
 * initialize.
 */
using GeneXus.Data.NTier;
using GeneXus.Programs;
using GeneXus.Data.NTier.ADO;
using System;
using System.Data;
using GeneXus.Reorganization;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Procedure;
using GeneXus.Utils;
using GeneXus.Http.Client;
using System.Threading;
using GeneXus.Http.Server;
namespace GeneXus.Programs {
	public class chequeoreportes365dias : GXProcedure {
		/// <summary>
		/// Standalone use: creates and owns its own context, so IsMain is true and cleanup closes
		/// the connections.
		/// </summary>
		public chequeoreportes365dias( )
		{
			context = new GxContext( );
			DataStoreUtil.LoadDataStores(context);
			dsDefault = context.GetDataStore("Default");
			IsMain = true;
			context.SetDefaultTheme("Classic");
		}

		/// <summary>
		/// Nested use: shares the caller's context, and cleanup leaves its connections open.
		/// </summary>
		public chequeoreportes365dias( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsDefault = context.GetDataStore("Default");
		}

		public void release( )
		{
		}

		/// <summary>
		/// The company id is passed by ref and handed back unchanged; the report text comes back
		/// through the out parameter.
		/// </summary>
		public void execute( ref long aP0_EmpresaId ,
							 out string aP1_VarcharControl )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV15VarcharControl = "" ;
			initialize();
			executePrivate();
			aP0_EmpresaId=this.AV8EmpresaId;
			aP1_VarcharControl=this.AV15VarcharControl;
		}

		/// <summary>
		/// Same run as execute, but the report text is also the return value.
		/// </summary>
		public string executeUdp( ref long aP0_EmpresaId )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV15VarcharControl = "" ;
			initialize();
			executePrivate();
			aP0_EmpresaId=this.AV8EmpresaId;
			aP1_VarcharControl=this.AV15VarcharControl;
			return AV15VarcharControl ;
		}

		/// <summary>
		/// Runs a fresh instance on the thread pool, after copying this context's submit
		/// configuration, and returns without waiting for it.
		/// </summary>
		public void executeSubmit( ref long aP0_EmpresaId ,
								   out string aP1_VarcharControl )
		{
			chequeoreportes365dias objchequeoreportes365dias;
			objchequeoreportes365dias = new chequeoreportes365dias();
			objchequeoreportes365dias.AV8EmpresaId = aP0_EmpresaId;
			objchequeoreportes365dias.AV15VarcharControl = "" ;
			objchequeoreportes365dias.context.SetSubmitInitialConfig(context);
			objchequeoreportes365dias.initialize();
			ThreadPool.QueueUserWorkItem(executePrivateCatch,objchequeoreportes365dias);
			aP0_EmpresaId=this.AV8EmpresaId;
			aP1_VarcharControl=this.AV15VarcharControl;
		}

		/// <summary>
		/// Logs any exception from the background run to the event log under "Design", then
		/// rethrows it.
		/// </summary>
		private void executePrivateCatch( object stateInfo )
		{
			try
			{
				((chequeoreportes365dias)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("Design", e);
				throw;
			}
		}

		void executePrivate( )
		{
			/* Execute user subroutine: S1136 */
			S1136 ();
			// Stops early, after cleanup, when returnInSub is set; the report is then left as the
			// empty string set on entry.
			if (returnInSub)
			{
				cleanup();
				return;
			}
			AV15VarcharControl = "CONTROL DE REPORTES" ;
			/* Using cursor P00792 */
			pr_default.execute(0, new Object[] {AV8EmpresaId});
			while ( (pr_default.getStatus(0) != 101) )
			{
				A1EmpresaId = P00792_A1EmpresaId[0] ;
				A171EmpresaComienzoFacturacion = P00792_A171EmpresaComienzoFacturacion[0] ;
				AV16EmpresaComienzoFacturacion = A171EmpresaComienzoFacturacion;
				break;
			}
			pr_default.close(0);
			AV11i = 1;
			// With i running from 1 to 365, the dates checked run from yesterday back to 365 days
			// ago; today is never checked.
			while ( ( AV11i <= 365 ))
			{
				// Example: with a server date of the 10th, i = 1 gives the 9th and i = 3 gives the
				// 7th.
				AV14resumenPendienteFecha = DateTimeUtil.DAdd( DateTimeUtil.ServerDate( context, "DEFAULT"), -(AV11i));
				// Two spaces marks the case where no history row exists for that date; it is reset
				// for every day.
				AV13ResumenHistoricoEstado = StringUtil.Space( 2);
				if ( AV14resumenPendienteFecha >= AV16EmpresaComienzoFacturacion )
				{
					/* Using cursor P00793 */
					pr_default.execute(1, new Object[] {AV8EmpresaId, AV14resumenPendienteFecha});
					// The rows come ordered by sequence, so after the loop the state held is the
					// one from the highest sequence for that date.
					while ( (pr_default.getStatus(1) != 101) )
					{
						A212ResumenPendienteFecha = P00793_A212ResumenPendienteFecha[0] ;
						A1EmpresaId = P00793_A1EmpresaId[0] ;
						A217ResumenHistoricoEstado = P00793_A217ResumenHistoricoEstado[0] ;
						n217ResumenHistoricoEstado = P00793_n217ResumenHistoricoEstado[0] ;
						A215ResumenHisoricoSecuencia = P00793_A215ResumenHisoricoSecuencia[0] ;
						AV13ResumenHistoricoEstado = A217ResumenHistoricoEstado;
						pr_default.readNext(1);
					}
					pr_default.close(1);
					// AR and DR add no line. Any code not tested below also adds nothing.
					if ( ! ( ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, "AR") == 0 ) || ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, "DR") == 0 ) ) )
					{
						if ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, "BR") == 0 )
						{
							// Each message line ends with character 10 followed by character 13.
							AV15VarcharControl = AV15VarcharControl + "Resumen Fecha: " + context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/") + " tiene estado Rechazado ..." + StringUtil.Chr( 10) + StringUtil.Chr( 13) ;
						}
						if ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, "ER") == 0 )
						{
							AV15VarcharControl = AV15VarcharControl + "Resumen Fecha: " + context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/") + " tiene estado GESTIONADO ****" + StringUtil.Chr( 10) + StringUtil.Chr( 13) ;
						}
						if ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, StringUtil.Space( 2)) == 0 )
						{
							AV15VarcharControl = AV15VarcharControl + "Resumen Fecha: " + context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/") + " tiene estado NO GENERADO AUN ????" + StringUtil.Chr( 10) + StringUtil.Chr( 13) ;
						}
						if ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, "FC") == 0 )
						{
							AV15VarcharControl = AV15VarcharControl + "Resumen Fecha: " + context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/") + " FALLO CONSULTA " + StringUtil.Chr( 10) + StringUtil.Chr( 13) ;
						}
						if ( StringUtil.StrCmp(AV13ResumenHistoricoEstado, "PE") == 0 )
						{
							AV15VarcharControl = AV15VarcharControl + "Resumen Fecha: " + context.localUtil.DToC( AV14resumenPendienteFecha, 2, "/") + " esta generado pero pendiente de envio" + StringUtil.Chr( 10) + StringUtil.Chr( 13) ;
						}
					}
				}
				// AV11i is a short; its top value of 366 fits.
				AV11i = (short)(AV11i+1);
			}
			cleanup();
		}

		/// <summary>
		/// Reads BASEURL and HOST into the shared HTTP client, then sends the GET. The response is
		/// not read here.
		/// </summary>
		protected void S1136( )
		{
			GXt_char1 = "";
			new prcgetparm(context ).execute(  "BASEURL", out  GXt_char1) ;
			AV10HTTPClient.BaseURL = GXt_char1;
			GXt_char1 = "";
			new prcgetparm(context ).execute(  "HOST", out  GXt_char1) ;
			AV10HTTPClient.Host = GXt_char1;
			// Example: EmpresaId 42 becomes "?42"; Str pads to 18 characters, and Trim removes the
			// padding.
			AV12Parametros = "?" + StringUtil.Trim( StringUtil.Str( (decimal)(AV8EmpresaId), 18, 0));
			AV10HTTPClient.Execute("GET", "MainConsultarReportes.aspx"+AV12Parametros);
		}

		/// <summary>
		/// Shuts down the run: closes cursors, closes connections only when this instance owns the
		/// context, then calls exitApplication.
		/// </summary>
		public void cleanup( )
		{
			CloseOpenCursors();
			if ( IsMain )
			{
				context.CloseConnections();
			}
			exitApplication();
		}

		protected void CloseOpenCursors( )
		{
		}

		/// <summary>
		/// Each P0079x array has one element and serves as the row buffer that getResults
		/// overwrites on each fetch. The order of the arrays in the Object[][] must match the buf
		/// indexes in getResults.
		/// </summary>
		public override void initialize( )
		{
			scmdbuf = "";
			P00792_A1EmpresaId = new long[1] ;
			P00792_A171EmpresaComienzoFacturacion = new DateTime[] {DateTime.MinValue} ;
			A171EmpresaComienzoFacturacion = DateTime.MinValue;
			AV16EmpresaComienzoFacturacion = DateTime.MinValue;
			AV14resumenPendienteFecha = DateTime.MinValue;
			AV13ResumenHistoricoEstado = "";
			P00793_A212ResumenPendienteFecha = new DateTime[] {DateTime.MinValue} ;
			P00793_A1EmpresaId = new long[1] ;
			P00793_A217ResumenHistoricoEstado = new string[] {""} ;
			P00793_n217ResumenHistoricoEstado = new bool[] {false} ;
			P00793_A215ResumenHisoricoSecuencia = new short[1] ;
			A212ResumenPendienteFecha = DateTime.MinValue;
			A217ResumenHistoricoEstado = "";
			AV10HTTPClient = new GxHttpClient( context);
			GXt_char1 = "";
			AV12Parametros = "";
			pr_default = new DataStoreProvider(context, new chequeoreportes365dias__default(),
				new Object[][] {
					new Object[] {
					P00792_A1EmpresaId, P00792_A171EmpresaComienzoFacturacion
					}
					, new Object[] {
					P00793_A212ResumenPendienteFecha, P00793_A1EmpresaId, P00793_A217ResumenHistoricoEstado, P00793_n217ResumenHistoricoEstado, P00793_A215ResumenHisoricoSecuencia
					}
				}
			);
			// Resets the error code before a run.
			context.Gx_err = 0;
		}

		private short AV11i ;
		private short A215ResumenHisoricoSecuencia ;
		private long AV8EmpresaId ;
		private long A1EmpresaId ;
		private string scmdbuf ;
		private string AV13ResumenHistoricoEstado ;
		private string A217ResumenHistoricoEstado ;
		private string GXt_char1 ;
		private string AV12Parametros ;
		private DateTime A171EmpresaComienzoFacturacion ;
		private DateTime AV16EmpresaComienzoFacturacion ;
		private DateTime AV14resumenPendienteFecha ;
		private DateTime A212ResumenPendienteFecha ;
		private bool returnInSub ;
		private bool n217ResumenHistoricoEstado ;
		private string AV15VarcharControl ;
		private IGxDataStore dsDefault ;
		private long aP0_EmpresaId ;
		private IDataStoreProvider pr_default ;
		private long[] P00792_A1EmpresaId ;
		private DateTime[] P00792_A171EmpresaComienzoFacturacion ;
		private DateTime[] P00793_A212ResumenPendienteFecha ;
		private long[] P00793_A1EmpresaId ;
		private string[] P00793_A217ResumenHistoricoEstado ;
		private bool[] P00793_n217ResumenHistoricoEstado ;
		private short[] P00793_A215ResumenHisoricoSecuencia ;
		private string aP1_VarcharControl ;
		private GxHttpClient AV10HTTPClient ;
	}

	public class chequeoreportes365dias__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
			  new ForEachCursor(def[0])
			 ,new ForEachCursor(def[1])
			};
		}

		/// <summary>
		/// Static, so the cursor definitions are built once and shared by every instance.
		/// </summary>
		private static CursorDef[] def;

		private void cursorDefinitions( )
		{
			if ( def == null )
			{
				Object[] prmP00792 ;
				prmP00792 = new Object[] {
				new Object[] {"@AV8EmpresaId",SqlDbType.Decimal,18,0}
				} ;
				Object[] prmP00793 ;
				prmP00793 = new Object[] {
				new Object[] {"@AV8EmpresaId",SqlDbType.Decimal,18,0} ,
				new Object[] {"@AV14resumenPendienteFecha",SqlDbType.DateTime,8,0}
				} ;
				 // Both queries use NOLOCK, so they read without taking shared locks. The second
				 // query is ordered by sequence, and the per-date loop relies on that ordering.
				 def = new CursorDef[] {
					 new CursorDef("P00792", "SELECT [EmpresaId], [EmpresaComienzoFacturacion] FROM [Empresa] WITH (NOLOCK) WHERE [EmpresaId] = @AV8EmpresaId ORDER BY [EmpresaId] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this, prmP00792, 1, 0,false,true )
					,new CursorDef("P00793", "SELECT [ResumenPendienteFecha], [EmpresaId], [ResumenHistoricoEstado], [ResumenHisoricoSecuencia] FROM [ResumenPendienteHistorico] WITH (NOLOCK) WHERE [EmpresaId] = @AV8EmpresaId and [ResumenPendienteFecha] = @AV14resumenPendienteFecha ORDER BY [EmpresaId], [ResumenPendienteFecha], [ResumenHisoricoSecuencia] ",false, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this, prmP00793, 100, 0,false,false )
				 };
			}
		}

		/// <summary>
		/// Copies the current row into the buffer arrays. The state is read as 2 characters, and
		/// its null flag is kept in the matching bool buffer.
		/// </summary>
		public void getResults( int cursor ,
								IFieldGetter rslt ,
								Object[] buf )
		{
			switch ( cursor )
			{
						case 0 :
							((long[]) buf[0])[0] = rslt.getLong(1);
							((DateTime[]) buf[1])[0] = rslt.getGXDate(2);
							return;
						case 1 :
							((DateTime[]) buf[0])[0] = rslt.getGXDate(1);
							((long[]) buf[1])[0] = rslt.getLong(2);
							((string[]) buf[2])[0] = rslt.getString(3, 2);
							((bool[]) buf[3])[0] = rslt.wasNull(3);
							((short[]) buf[4])[0] = rslt.getShort(4);
							return;
			}
		}

		/// <summary>
		/// Binds parms by position to the @ parameters in the SQL. For cursor 1, the company id
		/// goes first and the date second.
		/// </summary>
		public void setParameters( int cursor ,
								   IFieldSetter stmt ,
								   Object[] parms )
		{
			switch ( cursor )
			{
						case 0 :
							stmt.SetParameter(1, (long)parms[0]);
							return;
						case 1 :
							stmt.SetParameter(1, (long)parms[0]);
							stmt.SetParameter(2, (DateTime)parms[1]);
							return;
			}
		}

	}

}
