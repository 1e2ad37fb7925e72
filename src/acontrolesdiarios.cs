/*
 * Runs a daily check over every company and queues warning e-mails about it. It first seeds
 * default rows in Parametros and runs per-company parameter creation, then optionally refreshes
 * rejected documents. For each company it gathers parallel lists of subjects and bodies: CAE and
 * certificate warnings, today's invoices that are unsynchronised, rejected or unsigned, and the
 * 365-day report check. It then writes one outgoing MailMensaje record per message and recipient.
 * All database access goes through pr_default, whose cursor indices are defined in
 * acontrolesdiarios__default and whose rows land in the one-element P00… buffer arrays that
 * initialize() registers in the same order.
 */
using System;
using System.Collections;
using System.Threading;
using GeneXus.Application;
using GeneXus.Cache;
using GeneXus.Configuration;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;
namespace GeneXus.Programs
{
	/// <summary>
	/// Procedure object: a constructor must set up context and data stores, then execute() or
	/// executeSubmit() runs initialize() before executePrivate(), which ends by calling cleanup().
	/// </summary>
	public class acontrolesdiarios : GXProcedure
	{
		/// <summary>
		/// Command-line entry point; returns 0 when the run finishes and 1 when any exception
		/// escapes, after logging it to the event log and the console.
		/// </summary>
		public static int Main( string[] args )
		{
			try
			{
				ArrayList argList = new ArrayList();
				foreach ( string arg in args )
				{
					// An argument such as "\config:app.config" selects the configuration file;
					// Substring(8) drops the eight characters of "\config:" and leaves
					// "app.config".
					if ( arg.StartsWith( "\\config:" ) )
					{
						Config.ConfigFileName = arg.Substring( 8 );
					}
					else
					{
						argList.Add( arg );
					}
				}
				// The remaining arguments are collected back into args; the run itself takes no
				// arguments.
				args = (string[])argList.ToArray( typeof( string ) );
				// The parameterless constructor is used here, so IsMain is true and cleanup()
				// closes the connections at the end.
				new acontrolesdiarios().execute();
				return 0;
			}
            catch ( Exception e )
            {
               // Exceptions are only logged and turned into exit code 1; nothing is rolled back
               // here beyond what the data stores do themselves.
               GXUtil.SaveToEventLog("Design", e);
               Console.WriteLine( e.ToString() );
               return 1;
            }
		}

		/// <summary>
		/// Ignores args and runs the same path as execute().
		/// </summary>
		public void executeCmdLine( string[] args )
		{
			execute();
		}

		/// <summary>
		/// Used when called from another program: it shares the caller's context, and IsMain =
		/// false keeps cleanup() from closing connections that the caller still owns.
		/// </summary>
		public acontrolesdiarios( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsCouldAPP = context.GetDataStore("CouldAPP");
			dsDefault = context.GetDataStore("Default");
		}

		/// <summary>
		/// Standalone constructor: builds its own context and loads the data stores before looking
		/// up "CouldAPP" and "Default", so that the lookups find them.
		/// </summary>
		public acontrolesdiarios()
		{
			context = new GxContext();
			DataStoreUtil.LoadDataStores(context);
			dsCouldAPP = context.GetDataStore("CouldAPP");
			dsDefault = context.GetDataStore("Default");
			IsMain = true;
			context.SetDefaultTheme("Classic");
		}

		/// <summary>
		/// Has no body; cleanup() is where commits and connection closing happen.
		/// </summary>
		public void release( )
		{
		}

		/// <summary>
		/// initialize() must come first because it allocates the cursor buffers and pr_default that
		/// executePrivate() reads.
		/// </summary>
		public void execute( )
		{
			initialize();
			executePrivate();
		}

		/// <summary>
		/// Runs the procedure on a thread-pool thread with a fresh instance, so this object's
		/// fields are not shared with the background run.
		/// </summary>
		public void executeSubmit( )
		{
			acontrolesdiarios objacontrolesdiarios;
			objacontrolesdiarios = new acontrolesdiarios();
			// Copies this context's submit configuration into the new instance's context before it
			// is initialised.
			objacontrolesdiarios.context.SetSubmitInitialConfig(context);
			objacontrolesdiarios.initialize();
			// Returns at once; exceptions from the queued run are caught and logged in
			// executePrivateCatch, not seen by the caller.
			ThreadPool.QueueUserWorkItem( new WaitCallback( executePrivateCatch ),objacontrolesdiarios);
		}

		/// <summary>
		/// Thread-pool callback: stateInfo is the instance built in executeSubmit, and exceptions
		/// are logged instead of being allowed to end the worker thread.
		/// </summary>
		void executePrivateCatch( object stateInfo )
		{
			try
			{
				((acontrolesdiarios)stateInfo).executePrivate();
			}
            catch ( Exception e )
            {
               GXUtil.SaveToEventLog("Design", e);
               Console.WriteLine( e.ToString() );
            }
		}

		/// <summary>
		/// Main routine; every step runs in one fixed order and commits under the
		/// "ControlesDiarios" name at several points, so work already committed stays even if a
		/// later step throws.
		/// </summary>
		void executePrivate( )
		{
			// Default parameter rows are inserted through cursors 0 to 6, which share an INSERT
			// with ON CONFLICT DO NOTHING, so an existing ParametroCode keeps its stored value.
			A162ParametroCode = "RPT_NO_SUMA_MNTTOTAL";
			A163ParametroValor = "0";
			// Each insert uses its own cursor index, which must match the position of its
			// CursorDef in getCursors().
			pr_default.execute(0, new Object[] {A162ParametroCode, A163ParametroValor});
			pr_default.close(0);
			// Marks the Parametros table as changed in the smart cache after each insert, so later
			// cached reads of parameters are not served stale.
			dsDefault.SmartCacheProvider.SetUpdated("Parametros") ;
			// Status 1 on the insert cursor sets Gx_err and the "GXM_noupdate" message; each of
			// the seven inserts overwrites these, so only the last insert's outcome remains
			// afterwards.
			if ( (pr_default.getStatus(0) == 1) )
			{
				context.Gx_err = 1;
				Gx_emsg = context.GetMessage( "GXM_noupdate", "");
			}
			else
			{
				context.Gx_err = 0;
				Gx_emsg = "";
			}
			A162ParametroCode = "RPT_REDONDEA";
			A163ParametroValor = "0";
			pr_default.execute(1, new Object[] {A162ParametroCode, A163ParametroValor});
			pr_default.close(1);
			dsDefault.SmartCacheProvider.SetUpdated("Parametros") ;
			if ( (pr_default.getStatus(1) == 1) )
			{
				context.Gx_err = 1;
				Gx_emsg = context.GetMessage( "GXM_noupdate", "");
			}
			else
			{
				context.Gx_err = 0;
				Gx_emsg = "";
			}
			A162ParametroCode = "ENVIA_CONTROLES_DIARIOS_SIEMPRE";
			A163ParametroValor = "1";
			pr_default.execute(2, new Object[] {A162ParametroCode, A163ParametroValor});
			pr_default.close(2);
			dsDefault.SmartCacheProvider.SetUpdated("Parametros") ;
			if ( (pr_default.getStatus(2) == 1) )
			{
				context.Gx_err = 1;
				Gx_emsg = context.GetMessage( "GXM_noupdate", "");
			}
			else
			{
				context.Gx_err = 0;
				Gx_emsg = "";
			}
			A162ParametroCode = "MAILS SIN PROCESAR. INFORMA DESDE";
			A163ParametroValor = "60";
			pr_default.execute(3, new Object[] {A162ParametroCode, A163ParametroValor});
			pr_default.close(3);
			dsDefault.SmartCacheProvider.SetUpdated("Parametros") ;
			if ( (pr_default.getStatus(3) == 1) )
			{
				context.Gx_err = 1;
				Gx_emsg = context.GetMessage( "GXM_noupdate", "");
			}
			else
			{
				context.Gx_err = 0;
				Gx_emsg = "";
			}
			A162ParametroCode = "CTRLES DIARIOS.ACTUALIZA COMP.RECHAZADO";
			A163ParametroValor = "1";
			pr_default.execute(4, new Object[] {A162ParametroCode, A163ParametroValor});
			pr_default.close(4);
			dsDefault.SmartCacheProvider.SetUpdated("Parametros") ;
			if ( (pr_default.getStatus(4) == 1) )
			{
				context.Gx_err = 1;
				Gx_emsg = context.GetMessage( "GXM_noupdate", "");
			}
			else
			{
				context.Gx_err = 0;
				Gx_emsg = "";
			}
			A162ParametroCode = "CTRLES DIARIOS.ACTUALIZA SOBRE RECHAZADO";
			A163ParametroValor = "1";
			pr_default.execute(5, new Object[] {A162ParametroCode, A163ParametroValor});
			pr_default.close(5);
			dsDefault.SmartCacheProvider.SetUpdated("Parametros") ;
			if ( (pr_default.getStatus(5) == 1) )
			{
				context.Gx_err = 1;
				Gx_emsg = context.GetMessage( "GXM_noupdate", "");
			}
			else
			{
				context.Gx_err = 0;
				Gx_emsg = "";
			}
			A162ParametroCode = "SOLO CONTROLA CAES";
			A163ParametroValor = "0";
			pr_default.execute(6, new Object[] {A162ParametroCode, A163ParametroValor});
			pr_default.close(6);
			dsDefault.SmartCacheProvider.SetUpdated("Parametros") ;
			if ( (pr_default.getStatus(6) == 1) )
			{
				context.Gx_err = 1;
				Gx_emsg = context.GetMessage( "GXM_noupdate", "");
			}
			else
			{
				context.Gx_err = 0;
				Gx_emsg = "";
			}
			// Commits the parameter inserts before the per-company work, so crea_todos_parametros
			// sees them.
			context.CommitDataStores("ControlesDiarios");
			/* Using cursor P00319 */
			pr_default.execute(7);
			// Cursor 7 lists every EmpresaId in ascending order; these loops run until getStatus
			// returns 101, which they treat as the end of the rows.
			while ( (pr_default.getStatus(7) != 101) )
			{
				A1EmpresaId = P00319_A1EmpresaId[0];
				// A1EmpresaId is passed by ref, so the callee may change the field; it is reloaded
				// from the cursor buffer on the next row.
				new crea_todos_parametros(context ).execute( ref  A1EmpresaId) ;
				pr_default.readNext(7);
			}
			pr_default.close(7);
			// Commits the per-company parameters before they are read through prcgetparm below.
			context.CommitDataStores("ControlesDiarios");
			new prcgetparm(context ).execute( "SOLO CONTROLA CAES", out  AV48SoloCAES) ;
			new prcgetparm(context ).execute( "CTRLES DIARIOS.ACTUALIZA COMP.RECHAZADO", out  AV8ParametroValor) ;
			// NumberUtil.Val turns the stored text into a number, so only a value that parses to
			// exactly 1 enables this block; for example "1" passes and "0" or a blank does not.
			if ( NumberUtil.Val( AV8ParametroValor, ".") == 1 )
			{
				/* Using cursor P003110 */
				pr_default.execute(8);
				while ( (pr_default.getStatus(8) != 101) )
				{
					A169EmpresaRUC = P003110_A169EmpresaRUC[0];
					A1EmpresaId = P003110_A1EmpresaId[0];
					// Cursor 8 visits companies ordered by RUC, and each gets the
					// rejected-document refresh with the "BE" code.
					new controlesdiariosactualizarrechazados(context ).execute(  A1EmpresaId,  "BE") ;
					pr_default.readNext(8);
				}
				pr_default.close(8);
			}
			new prcgetparm(context ).execute( "CTRLES DIARIOS.ACTUALIZA SOBRE RECHAZADO", out  AV8ParametroValor) ;
			// Same pattern as above, driven by its own parameter, with cursor 9 and the "BS" code.
			if ( NumberUtil.Val( AV8ParametroValor, ".") == 1 )
			{
				/* Using cursor P003111 */
				pr_default.execute(9);
				while ( (pr_default.getStatus(9) != 101) )
				{
					A169EmpresaRUC = P003111_A169EmpresaRUC[0];
					A1EmpresaId = P003111_A1EmpresaId[0];
					new controlesdiariosactualizarrechazados(context ).execute(  A1EmpresaId,  "BS") ;
					pr_default.readNext(9);
				}
				pr_default.close(9);
			}
			// Both day limits are parsed into shorts through the (short) cast.
			new prcgetparm(context ).execute( "CAE_DIAS_VENC", out  AV8ParametroValor) ;
			AV9caeDiasVenc = (short)(NumberUtil.Val( AV8ParametroValor, "."));
			new prcgetparm(context ).execute( "CERTIFICADO_DIAS_VENC", out  AV8ParametroValor) ;
			AV46certificadoDiasVenc = (short)(NumberUtil.Val( AV8ParametroValor, "."));
			/* Using cursor P003112 */
			pr_default.execute(10);
			// Cursor 10 walks the companies ordered by EmpresaId; the inner loops below also
			// advance it, and BRK3112 records whether one of them already did.
			while ( (pr_default.getStatus(10) != 101) )
			{
				// BRK3112 starts false for each company; it ends true only if an inner loop moved
				// cursor 10 forward.
				BRK3112 = false;
				A170EmpresaRazonSocial = P003112_A170EmpresaRazonSocial[0];
				A1EmpresaId = P003112_A1EmpresaId[0];
				A169EmpresaRUC = P003112_A169EmpresaRUC[0];
				A174EmpresaCorreo = P003112_A174EmpresaCorreo[0];
				// Per-company state is reset here, so subjects, bodies and recipients never carry
				// over from the previous company.
				AV11mensaje = new GxSimpleCollection();
				AV12asunto = new GxSimpleCollection();
				AV17MailMensaje = new SdtMailMensaje(context);
				AV18destinatario = "";
				AV20destinatario2 = "";
				AV23destinatario3 = "";
				AV19EmpresaCorreo = "";
				AV16i = 0;
				AV24mensajeConcatenado = "";
				AV8ParametroValor = "";
				AV26SincronizarFacturas = 0;
				AV27unicoMail = 0;
				AV29varcharControl = "";
				new prcdebugfile(context ).execute(  AV59Pgmname, "En empresa") ;
				// Returns the CAE report as XML in AV49varchar, which is then loaded into
				// AV50CAES_Reportados and reused to build the text.
				new vrf_caes_firmadigital(context ).execute(  A1EmpresaId, out  AV49varchar, out  GXt_int1) ;
				AV50CAES_Reportados.FromXml(AV49varchar, "");
				AV49varchar = "";
				// GeneXus collections are 1-based, so the loop runs from 1 to Count inclusive.
				AV60GXV1 = 1;
				while ( AV60GXV1 <= AV50CAES_Reportados.Count )
				{
					AV51CAES_Reportado = ((SdtCAES_Reportados_CAES_ReportadosItem)AV50CAES_Reportados.Item(AV60GXV1));
					// StringUtil.Str right-aligns to the given width; for example a type of 101
					// with 12 days and 500 remaining gives "Tipo CFE:  101 // dias faltantes para
					// vencer:   12 // Cantidad de caes restantes:        500".
					AV52lineavarchar = "Tipo CFE: " + StringUtil.Str( AV51CAES_Reportado.gxTpr_Tipocfe, 4, 0) + " // ";
					AV52lineavarchar = AV52lineavarchar + "dias faltantes para vencer: " + StringUtil.Str( AV51CAES_Reportado.gxTpr_Dias, 4, 0) + " // ";
					AV52lineavarchar = AV52lineavarchar + "Cantidad de caes restantes: " + StringUtil.Str( AV51CAES_Reportado.gxTpr_Faltan, 10, 0);
					AV49varchar = AV49varchar + AV52lineavarchar + StringUtil.NewLine( );
					AV60GXV1 = AV60GXV1+1;
				}
				// Adds a body and subject pair only when at least one line was built; an empty
				// collection leaves both lists untouched.
				if ( StringUtil.StrCmp(StringUtil.Trim( AV49varchar), "") != 0 )
				{
					AV49varchar = AV49varchar + StringUtil.NewLine( );
					AV11mensaje.Add(AV49varchar, 0);
					// Bodies go into AV11mensaje and subjects into AV12asunto at the same time, so
					// item i of one matches item i of the other; every add below keeps this
					// pairing.
					AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". CONROL DE CAES y VENCIENTO DE CERTIFICADOS : ", 0);
				}
				new prcgetparm(context ).execute( "SINCRONIZARFACTURAS", out  AV8ParametroValor) ;
				// The synchronisation check runs only when SINCRONIZARFACTURAS parses to 1.
				AV26SincronizarFacturas = (short)(NumberUtil.Val( AV8ParametroValor, "."));
				if ( AV26SincronizarFacturas == 1 )
				{
					// This guard and the similar ones below run only while cursor 10 still sits on
					// a row of the current company; each pass calls readNext(10), so the guard is
					// evaluated again against the next row.
					while ( (pr_default.getStatus(10) != 101) && ( P003112_A1EmpresaId[0] == A1EmpresaId ) )
					{
						BRK3112 = false;
						A170EmpresaRazonSocial = P003112_A170EmpresaRazonSocial[0];
						A169EmpresaRUC = P003112_A169EmpresaRUC[0];
						/* Using cursor P003113 */
						pr_default.execute(11, new Object[] {A1EmpresaId, Gx_date});
						// Cursor 11 returns today's own invoices for this company
						// (FEFacturaEsExterna = 0) that are signed but not synchronised, in
						// FECabId order; Gx_date is today's date, set in initialize().
						while ( (pr_default.getStatus(11) != 101) )
						{
							A324FEFacturaSincronizada = P003113_A324FEFacturaSincronizada[0];
							n324FEFacturaSincronizada = P003113_n324FEFacturaSincronizada[0];
							A310FEFacturaEsExterna = P003113_A310FEFacturaEsExterna[0];
							n310FEFacturaEsExterna = P003113_n310FEFacturaEsExterna[0];
							A102FECabTmstFirma = P003113_A102FECabTmstFirma[0];
							n102FECabTmstFirma = P003113_n102FECabTmstFirma[0];
							A3FECabId = P003113_A3FECabId[0];
							A2FEFechaAlta = P003113_A2FEFechaAlta[0];
							// One body and subject pair is added for each such invoice;
							// Str(A3FECabId, 15, 0) is trimmed in the body but left padded in the
							// subject.
							AV11mensaje.Add("FACTURA CON FECABID =  : " + StringUtil.Trim( StringUtil.Str( A3FECabId, 15, 0)) + " NO FUE SINCRONIZADA ", 0);
							AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". ERROR FACTURA CON FECABID =  : " + StringUtil.Str( A3FECabId, 15, 0) + " NO FUE SINCRONIZADA", 0);
							pr_default.readNext(11);
						}
						pr_default.close(11);
						// BRK3112 is set true before readNext(10), so the end of the outer loop
						// does not advance cursor 10 a second time.
						BRK3112 = true;
						pr_default.readNext(10);
					}
				}
				// Same guarded pattern for today's signed invoices in state 'BE' (cursor 12).
				while ( (pr_default.getStatus(10) != 101) && ( P003112_A1EmpresaId[0] == A1EmpresaId ) )
				{
					BRK3112 = false;
					A170EmpresaRazonSocial = P003112_A170EmpresaRazonSocial[0];
					A169EmpresaRUC = P003112_A169EmpresaRUC[0];
					/* Using cursor P003114 */
					pr_default.execute(12, new Object[] {A1EmpresaId, Gx_date});
					// Cursor 12 and cursor 13 are different cursors, so cursor 13 can update rows
					// while cursor 12 is still being read.
					while ( (pr_default.getStatus(12) != 101) )
					{
						A344FEFinInterfase = P003114_A344FEFinInterfase[0];
						n344FEFinInterfase = P003114_n344FEFinInterfase[0];
						A103FECabEstadoFactura = P003114_A103FECabEstadoFactura[0];
						n103FECabEstadoFactura = P003114_n103FECabEstadoFactura[0];
						A310FEFacturaEsExterna = P003114_A310FEFacturaEsExterna[0];
						n310FEFacturaEsExterna = P003114_n310FEFacturaEsExterna[0];
						A102FECabTmstFirma = P003114_A102FECabTmstFirma[0];
						n102FECabTmstFirma = P003114_n102FECabTmstFirma[0];
						A3FECabId = P003114_A3FECabId[0];
						A2FEFechaAlta = P003114_A2FEFechaAlta[0];
						// Each row found adds a body and subject pair reporting that the document
						// was rejected.
						AV11mensaje.Add("FACTURA CON FECABID =  : " + StringUtil.Trim( StringUtil.Str( A3FECabId, 15, 0)) + " DGI RECHAZO COMPROBANTE ", 0);
						AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". ERROR FACTURA CON FECABID =  : " + StringUtil.Str( A3FECabId, 15, 0) + " DGI RECHAZO COMPROBANTE.", 0);
						// Setting n344FEFinInterfase to false marks the value as not null, so the
						// UPDATE writes 'E' instead of NULL.
						A344FEFinInterfase = "E";
						n344FEFinInterfase = false;
						// Cursor 13 updates FEFinInterfase by the full key (EmpresaId,
						// FEFechaAlta, FECabId); the array holds the null flag first, then the
						// value, then the three key fields.
						pr_default.execute(13, new Object[] {n344FEFinInterfase, A344FEFinInterfase, A1EmpresaId, A2FEFechaAlta, A3FECabId});
						pr_default.close(13);
						// Tells the smart cache that FEFactura changed after each row update.
						dsDefault.SmartCacheProvider.SetUpdated("FEFactura") ;
						pr_default.readNext(12);
					}
					pr_default.close(12);
					BRK3112 = true;
					pr_default.readNext(10);
				}
				// Same guarded pattern for today's signed invoices in state 'BS' (cursor 14); it
				// only adds messages and writes nothing.
				while ( (pr_default.getStatus(10) != 101) && ( P003112_A1EmpresaId[0] == A1EmpresaId ) )
				{
					BRK3112 = false;
					A170EmpresaRazonSocial = P003112_A170EmpresaRazonSocial[0];
					A169EmpresaRUC = P003112_A169EmpresaRUC[0];
					/* Using cursor P003116 */
					pr_default.execute(14, new Object[] {A1EmpresaId, Gx_date});
					// Each row adds a body and subject pair reporting that the envelope was
					// rejected.
					while ( (pr_default.getStatus(14) != 101) )
					{
						A103FECabEstadoFactura = P003116_A103FECabEstadoFactura[0];
						n103FECabEstadoFactura = P003116_n103FECabEstadoFactura[0];
						A310FEFacturaEsExterna = P003116_A310FEFacturaEsExterna[0];
						n310FEFacturaEsExterna = P003116_n310FEFacturaEsExterna[0];
						A102FECabTmstFirma = P003116_A102FECabTmstFirma[0];
						n102FECabTmstFirma = P003116_n102FECabTmstFirma[0];
						A3FECabId = P003116_A3FECabId[0];
						A2FEFechaAlta = P003116_A2FEFechaAlta[0];
						AV11mensaje.Add("FACTURA CON FECABID =  : " + StringUtil.Trim( StringUtil.Str( A3FECabId, 15, 0)) + " SE RECHAZO SOBRE POR PARTE DE DGI  ", 0);
						AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". ERROR FACTURA CON FECABID =  : " + StringUtil.Str( A3FECabId, 15, 0) + " SE RECHAZO SOBRE POR PARTE DE DGI  ", 0);
						pr_default.readNext(14);
					}
					pr_default.close(14);
					BRK3112 = true;
					pr_default.readNext(10);
				}
				// Same guarded pattern for today's unsigned invoices in state 'EF' (cursor 15),
				// which are reported as signing errors.
				while ( (pr_default.getStatus(10) != 101) && ( P003112_A1EmpresaId[0] == A1EmpresaId ) )
				{
					BRK3112 = false;
					A170EmpresaRazonSocial = P003112_A170EmpresaRazonSocial[0];
					A169EmpresaRUC = P003112_A169EmpresaRUC[0];
					/* Using cursor P003117 */
					pr_default.execute(15, new Object[] {A1EmpresaId, Gx_date});
					// Cursor 15 keeps rows whose FECabTmstFirma is NULL, the opposite of cursors
					// 11, 12 and 14.
					while ( (pr_default.getStatus(15) != 101) )
					{
						A103FECabEstadoFactura = P003117_A103FECabEstadoFactura[0];
						n103FECabEstadoFactura = P003117_n103FECabEstadoFactura[0];
						A310FEFacturaEsExterna = P003117_A310FEFacturaEsExterna[0];
						n310FEFacturaEsExterna = P003117_n310FEFacturaEsExterna[0];
						A102FECabTmstFirma = P003117_A102FECabTmstFirma[0];
						n102FECabTmstFirma = P003117_n102FECabTmstFirma[0];
						A3FECabId = P003117_A3FECabId[0];
						A2FEFechaAlta = P003117_A2FEFechaAlta[0];
						AV11mensaje.Add("FACTURA CON FECABID =  : " + StringUtil.Trim( StringUtil.Str( A3FECabId, 15, 0)) + " SE GENERO ERROR AL FIRMAR ", 0);
						AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". ERROR FACTURA CON FECABID =  : " + StringUtil.Str( A3FECabId, 15, 0) + " SE GENERO ERROR AL FIRMAR ", 0);
						pr_default.readNext(15);
					}
					pr_default.close(15);
					BRK3112 = true;
					pr_default.readNext(10);
				}
				// The mail counters are reset here, so they hold only this company's totals.
				AV33contarmails = 0;
				AV34contarmailserror = 0;
				// Cursor 16 counts this company's outgoing ('S') messages with
				// MailMensajeProcesado = 0.
				while ( (pr_default.getStatus(10) != 101) && ( P003112_A1EmpresaId[0] == A1EmpresaId ) )
				{
					BRK3112 = false;
					A169EmpresaRUC = P003112_A169EmpresaRUC[0];
					/* Using cursor P003118 */
					pr_default.execute(16, new Object[] {A1EmpresaId});
					while ( (pr_default.getStatus(16) != 101) )
					{
						A288MailMensajeProcesado = P003118_A288MailMensajeProcesado[0];
						A287MailMensajeEntradaSalida = P003118_A287MailMensajeEntradaSalida[0];
						A326MailMensajeErrorBool = P003118_A326MailMensajeErrorBool[0];
						A282MailMensajeId = P003118_A282MailMensajeId[0];
						// Only MailMensajeErrorBool == 1 counts as an error, but every row counts
						// toward the total.
						if ( A326MailMensajeErrorBool == 1 )
						{
							AV34contarmailserror = AV34contarmailserror+1;
						}
						// For example, 75 pending rows with 4 of them flagged give AV33contarmails
						// = 75 and AV34contarmailserror = 4.
						AV33contarmails = AV33contarmails+1;
						pr_default.readNext(16);
					}
					pr_default.close(16);
					BRK3112 = true;
					pr_default.readNext(10);
				}
				AV35EnviarMailDirecto = "N";
				new prcgetparm(context ).execute( "MAILS SIN PROCESAR. INFORMA DESDE", out  AV32cantmailsinprocesar) ;
				// The comparison is strict: with the default threshold of 60, 61 pending mails
				// trigger the alert and 60 do not.
				if ( AV33contarmails > NumberUtil.Val( AV32cantmailsinprocesar, ".") )
				{
					// This alert is sent right away through enviarcorreodatosenparam instead of
					// being queued as MailMensaje rows.
					AV35EnviarMailDirecto = "S";
					// Up to three notice addresses are read from the company parameters; each is
					// used only if it is non-blank after trimming.
					new prcgetempresaparm(context ).execute(  A1EmpresaId,  "EMAIL_DESTINATARIO_AVISOS", out  AV18destinatario) ;
					new prcgetempresaparm(context ).execute(  A1EmpresaId,  "EMAIL_DESTINATARIO_AVISOS_2", out  AV20destinatario2) ;
					new prcgetempresaparm(context ).execute(  A1EmpresaId,  "EMAIL_DESTINATARIO_AVISOS_3", out  AV23destinatario3) ;
					// Subject and body are built once and passed by ref to each send, so a change
					// made by the callee is carried into the next send.
					AV30asuntoX = "Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". Bandeja de Salida con mas de " + StringUtil.Trim( AV32cantmailsinprocesar) + " sin enviar";
					AV31body = "En la bandeja de salida hay " + StringUtil.Trim( StringUtil.Str( AV33contarmails, 10, 0)) + " mails sin enviar. Por favor revisar los motivos." + StringUtil.NewLine( ) + "de esos mails hay " + StringUtil.Trim( StringUtil.Str( AV34contarmailserror, 10, 0)) + " mails con ERROR." + StringUtil.NewLine( );
					if ( StringUtil.StrCmp(StringUtil.Trim( AV18destinatario), "") != 0 )
					{
						// GXt_int1 is set to 1 before each call because it is passed by ref and
						// may come back changed.
						GXt_int1 = 1;
						new enviarcorreodatosenparam(context ).execute(  A1EmpresaId,  AV18destinatario,  "",  "",  "",  "",  "", ref  AV30asuntoX, ref  AV31body, ref  GXt_int1, out  AV39error1, out  AV38errorMsg) ;
					}
					if ( StringUtil.StrCmp(StringUtil.Trim( AV20destinatario2), "") != 0 )
					{
						GXt_int1 = 1;
						new enviarcorreodatosenparam(context ).execute(  A1EmpresaId,  AV20destinatario2,  "",  "",  "",  "",  "", ref  AV30asuntoX, ref  AV31body, ref  GXt_int1, out  AV39error1, out  AV38errorMsg) ;
					}
					if ( StringUtil.StrCmp(StringUtil.Trim( AV23destinatario3), "") != 0 )
					{
						GXt_int1 = 1;
						new enviarcorreodatosenparam(context ).execute(  A1EmpresaId,  AV23destinatario3,  "",  "",  "",  "",  "", ref  AV30asuntoX, ref  AV31body, ref  GXt_int1, out  AV39error1, out  AV38errorMsg) ;
					}
				}
				new prcdebugfile(context ).execute(  AV59Pgmname, "DESPUES DE CHEQUEAR CORREOS ") ;
				// The 365-day report check is skipped when SOLO CONTROLA CAES is exactly "1";
				// AV29varcharControl then stays blank, since it was reset for this company.
				if ( StringUtil.StrCmp(AV48SoloCAES, "1") != 0 )
				{
					// Returns its findings as text in AV29varcharControl; A1EmpresaId is passed by
					// ref.
					new chequeoreportes365dias(context ).execute( ref  A1EmpresaId, out  AV29varcharControl) ;
				}
				new prcgetparm(context ).execute( "ENVIA_CONTROLES_DIARIOS_SIEMPRE", out  AV36EnviaSiempre) ;
				// Adds the report pair when the check found something, or always when
				// ENVIA_CONTROLES_DIARIOS_SIEMPRE parses to 1, in which case the body may be
				// blank.
				if ( ( StringUtil.StrCmp(StringUtil.Trim( AV29varcharControl), "") != 0 ) || ( NumberUtil.Val( AV36EnviaSiempre, ".") == 1 ) )
				{
					AV11mensaje.Add(AV29varcharControl, 0);
					AV12asunto.Add("Empresa: " + StringUtil.Trim( A170EmpresaRazonSocial) + ". CHEQUEO DE REPORTES DIARIOS DE LOS ULTIMOS 365 DIAS. SOLO INFORMA IRREGULARIDADES", 0);
				}
				// The company's own e-mail address becomes the From of every queued message.
				AV19EmpresaCorreo = A174EmpresaCorreo;
				new prcdebugfile(context ).execute(  AV59Pgmname, "Recorriendo") ;
				// The recipients are read again here because the earlier reads happen only when
				// the mail threshold is exceeded.
				new prcgetempresaparm(context ).execute(  A1EmpresaId,  "EMAIL_DESTINATARIO_AVISOS", out  AV18destinatario) ;
				new prcgetempresaparm(context ).execute(  A1EmpresaId,  "EMAIL_DESTINATARIO_AVISOS_2", out  AV20destinatario2) ;
				new prcgetempresaparm(context ).execute(  A1EmpresaId,  "EMAIL_DESTINATARIO_AVISOS_3", out  AV23destinatario3) ;
				new prcgetparm(context ).execute( "UNICOMAIL", out  AV8ParametroValor) ;
				AV27unicoMail = (short)(NumberUtil.Val( AV8ParametroValor, "."));
				// When UNICOMAIL parses to 1, all bodies are merged into one message before
				// queuing.
				if ( AV27unicoMail == 1 )
				{
					AV24mensajeConcatenado = "";
					// With no messages nothing is merged, and the subjects stay empty as well.
					if ( AV11mensaje.Count >= 1 )
					{
						AV16i = 1;
						while ( AV16i <= AV11mensaje.Count )
						{
							// Bodies are joined in order, each followed by a newline; for example
							// bodies A, B and C become "A\nB\nC\n".
							AV24mensajeConcatenado = AV24mensajeConcatenado + ((string)AV11mensaje.Item(AV16i)) + StringUtil.NewLine( );
							AV16i = (short)(AV16i+1);
						}
						// Replaces the list with a single item, so the queuing loop below runs
						// once.
						AV11mensaje = new GxSimpleCollection();
						AV11mensaje.Add(AV24mensajeConcatenado, 0);
						// A single subject is kept as is; with two or more, or none, the subject
						// list is replaced by one generic subject, which keeps both lists at one
						// item.
						if ( AV12asunto.Count != 1 )
						{
							AV12asunto = new GxSimpleCollection();
							AV12asunto.Add("Advertencias o Errores Varios - Facturación Electrónica", 0);
						}
					}
				}
				new prcdebugfile(context ).execute(  AV59Pgmname, "Sali agregando mensajes ") ;
				// Queues one MailMensaje record per body; for each body the first recipient always
				// gets a record, and the second and third only when their addresses are non-blank.
				AV16i = 1;
				while ( AV16i <= AV11mensaje.Count )
				{
					if ( AV11mensaje.Count >= 1 )
					{
						// A fresh SDT is created for each record, so Save() inserts a new row and
						// does not update the previous one.
						AV17MailMensaje = new SdtMailMensaje(context);
						new prcdebugfile(context ).execute(  AV59Pgmname, StringUtil.Str( AV16i, 4, 0)) ;
						new prcdebugfile(context ).execute(  AV59Pgmname, ((string)AV11mensaje.Item(AV16i))) ;
						AV17MailMensaje.gxTpr_Empresaid = A1EmpresaId;
						// Ids come from prcgetnextmailmensajeid for this company, and a new id is
						// fetched for every record.
						new prcgetnextmailmensajeid(context ).execute(  A1EmpresaId, out  GXt_int2) ;
						AV17MailMensaje.gxTpr_Mailmensajeid = GXt_int2;
						AV17MailMensaje.gxTpr_Mailmensajefrom = AV19EmpresaCorreo;
						AV17MailMensaje.gxTpr_Mailmensajeto = AV18destinatario;
						AV17MailMensaje.gxTpr_Mailmensajefechahoraenvio = DateTime.MinValue;
						AV17MailMensaje.gxTpr_Mailmensajefechahorarecepcion = DateTime.MinValue;
						// Records are stored as outgoing ("S") and unprocessed (0), the same
						// criteria cursor 16 uses to count pending mail.
						AV17MailMensaje.gxTpr_Mailmensajeentradasalida = "S";
						AV17MailMensaje.gxTpr_Mailmensajeprocesado = 0;
						// Subject and body are copied only when both lists reach index i;
						// otherwise the record is saved without them.
						if ( ( AV12asunto.Count >= AV16i ) && ( AV11mensaje.Count >= AV16i ) )
						{
							AV17MailMensaje.gxTpr_Mailmensajesubject = ((string)AV12asunto.Item(AV16i));
							AV17MailMensaje.gxTpr_Mailmensajebodyhtml = ((string)AV11mensaje.Item(AV16i));
						}
						// UniqueId and error start blank.
						AV17MailMensaje.gxTpr_Mailmensajeuniqueid = "";
						AV17MailMensaje.gxTpr_Mailmensajeerror = "";
						AV17MailMensaje.Save();
						// Committing after each Save means each record, and the id it used, is
						// persisted before the next id is requested.
						context.CommitDataStores("ControlesDiarios");
						// The second and third copies repeat the same fields with their own
						// addresses and new ids.
						if ( StringUtil.StrCmp(StringUtil.Trim( AV20destinatario2), "") != 0 )
						{
							AV17MailMensaje = new SdtMailMensaje(context);
							AV17MailMensaje.gxTpr_Empresaid = A1EmpresaId;
							new prcgetnextmailmensajeid(context ).execute(  A1EmpresaId, out  GXt_int2) ;
							AV17MailMensaje.gxTpr_Mailmensajeid = GXt_int2;
							AV17MailMensaje.gxTpr_Mailmensajefrom = AV19EmpresaCorreo;
							AV17MailMensaje.gxTpr_Mailmensajeto = AV20destinatario2;
							AV17MailMensaje.gxTpr_Mailmensajefechahoraenvio = DateTime.MinValue;
							AV17MailMensaje.gxTpr_Mailmensajefechahorarecepcion = DateTime.MinValue;
							AV17MailMensaje.gxTpr_Mailmensajeentradasalida = "S";
							AV17MailMensaje.gxTpr_Mailmensajeprocesado = 0;
							if ( ( AV12asunto.Count >= AV16i ) && ( AV11mensaje.Count >= AV16i ) )
							{
								AV17MailMensaje.gxTpr_Mailmensajesubject = ((string)AV12asunto.Item(AV16i));
								AV17MailMensaje.gxTpr_Mailmensajebodyhtml = ((string)AV11mensaje.Item(AV16i));
							}
							AV17MailMensaje.gxTpr_Mailmensajeuniqueid = "";
							AV17MailMensaje.gxTpr_Mailmensajeerror = "";
							AV17MailMensaje.Save();
							context.CommitDataStores("ControlesDiarios");
						}
						if ( StringUtil.StrCmp(StringUtil.Trim( AV23destinatario3), "") != 0 )
						{
							AV17MailMensaje = new SdtMailMensaje(context);
							AV17MailMensaje.gxTpr_Empresaid = A1EmpresaId;
							new prcgetnextmailmensajeid(context ).execute(  A1EmpresaId, out  GXt_int2) ;
							AV17MailMensaje.gxTpr_Mailmensajeid = GXt_int2;
							AV17MailMensaje.gxTpr_Mailmensajefrom = AV19EmpresaCorreo;
							AV17MailMensaje.gxTpr_Mailmensajeto = AV23destinatario3;
							AV17MailMensaje.gxTpr_Mailmensajefechahoraenvio = DateTime.MinValue;
							AV17MailMensaje.gxTpr_Mailmensajefechahorarecepcion = DateTime.MinValue;
							AV17MailMensaje.gxTpr_Mailmensajeentradasalida = "S";
							AV17MailMensaje.gxTpr_Mailmensajeprocesado = 0;
							if ( ( AV12asunto.Count >= AV16i ) && ( AV11mensaje.Count >= AV16i ) )
							{
								AV17MailMensaje.gxTpr_Mailmensajesubject = ((string)AV12asunto.Item(AV16i));
								AV17MailMensaje.gxTpr_Mailmensajebodyhtml = ((string)AV11mensaje.Item(AV16i));
							}
							AV17MailMensaje.gxTpr_Mailmensajeuniqueid = "";
							AV17MailMensaje.gxTpr_Mailmensajeerror = "";
							AV17MailMensaje.Save();
							context.CommitDataStores("ControlesDiarios");
						}
					}
					// AV16i is a short, so the index is cast back after each increment.
					AV16i = (short)(AV16i+1);
				}
				// Runs for every company after its messages are queued; A1EmpresaId is passed by
				// ref.
				new reprocesamailsyaprocesados(context ).execute( ref  A1EmpresaId) ;
				// When no inner loop moved cursor 10 forward, this advances it once, so the outer
				// loop reaches the next company.
				if ( ! BRK3112 )
				{
					BRK3112 = true;
					pr_default.readNext(10);
				}
			}
			// Closes the company cursor only after all of its rows have been visited.
			pr_default.close(10);
			new prcdebugfile(context ).execute(  AV59Pgmname, "fin empresa") ;
			// cleanup() ends the run: it commits, closes connections if this is the main program,
			// and exits the application.
			cleanup();
		}

		/// <summary>
		/// Final commit and teardown, called at the end of executePrivate().
		/// </summary>
		public void cleanup( )
		{
			// This last commit also covers the inserts made through cursor 13, which are not
			// committed on their own inside the loop.
			context.CommitDataStores("ControlesDiarios");
			CloseOpenCursors();
			// Only the standalone instance closes connections; an instance built with the caller's
			// context leaves them open.
			if ( IsMain )
			{
				context.CloseConnections();
			}
			// Ends the procedure through the GXProcedure base class.
			exitApplication();
		}

		protected void CloseOpenCursors( )
		{
		}

		/// <summary>
		/// Must run before executePrivate(): it sets every field to its empty state and wires
		/// pr_default to its cursor definitions and buffers.
		/// </summary>
		public override void initialize( )
		{
			A162ParametroCode = "";
			A163ParametroValor = "";
			Gx_emsg = "";
			// Each cursor buffer is a one-element array; getResults writes the current row into
			// index [0], and the loops read it from there.
			P00319_A1EmpresaId = new long[1] ;
			AV48SoloCAES = "";
			AV8ParametroValor = "";
			P003110_A169EmpresaRUC = new long[1] ;
			P003110_A1EmpresaId = new long[1] ;
			P003111_A169EmpresaRUC = new long[1] ;
			P003111_A1EmpresaId = new long[1] ;
			P003112_A170EmpresaRazonSocial = new string[] {""} ;
			P003112_A1EmpresaId = new long[1] ;
			P003112_A169EmpresaRUC = new long[1] ;
			P003112_A174EmpresaCorreo = new string[] {""} ;
			A170EmpresaRazonSocial = "";
			A174EmpresaCorreo = "";
			AV11mensaje = new GxSimpleCollection();
			AV12asunto = new GxSimpleCollection();
			AV17MailMensaje = new SdtMailMensaje(context);
			AV18destinatario = "";
			AV20destinatario2 = "";
			AV23destinatario3 = "";
			AV19EmpresaCorreo = "";
			AV24mensajeConcatenado = "";
			AV29varcharControl = "";
			AV59Pgmname = "";
			AV49varchar = "";
			AV50CAES_Reportados = new GxObjectCollection( context, "CAES_Reportados.CAES_ReportadosItem", "cfe.facturacionElectronica.com.uy", "SdtCAES_Reportados_CAES_ReportadosItem", "GeneXus.Programs");
			AV51CAES_Reportado = new SdtCAES_Reportados_CAES_ReportadosItem(context);
			AV52lineavarchar = "";
			Gx_date = DateTime.MinValue;
			P003113_A1EmpresaId = new long[1] ;
			P003113_A324FEFacturaSincronizada = new short[1] ;
			P003113_n324FEFacturaSincronizada = new bool[] {false} ;
			P003113_A310FEFacturaEsExterna = new short[1] ;
			P003113_n310FEFacturaEsExterna = new bool[] {false} ;
			P003113_A102FECabTmstFirma = new DateTime[] {DateTime.MinValue} ;
			P003113_n102FECabTmstFirma = new bool[] {false} ;
			P003113_A3FECabId = new long[1] ;
			P003113_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			A102FECabTmstFirma = DateTime.MinValue;
			A2FEFechaAlta = DateTime.MinValue;
			P003114_A1EmpresaId = new long[1] ;
			P003114_A344FEFinInterfase = new string[] {""} ;
			P003114_n344FEFinInterfase = new bool[] {false} ;
			P003114_A103FECabEstadoFactura = new string[] {""} ;
			P003114_n103FECabEstadoFactura = new bool[] {false} ;
			P003114_A310FEFacturaEsExterna = new short[1] ;
			P003114_n310FEFacturaEsExterna = new bool[] {false} ;
			P003114_A102FECabTmstFirma = new DateTime[] {DateTime.MinValue} ;
			P003114_n102FECabTmstFirma = new bool[] {false} ;
			P003114_A3FECabId = new long[1] ;
			P003114_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			A344FEFinInterfase = "";
			A103FECabEstadoFactura = "";
			P003116_A1EmpresaId = new long[1] ;
			P003116_A103FECabEstadoFactura = new string[] {""} ;
			P003116_n103FECabEstadoFactura = new bool[] {false} ;
			P003116_A310FEFacturaEsExterna = new short[1] ;
			P003116_n310FEFacturaEsExterna = new bool[] {false} ;
			P003116_A102FECabTmstFirma = new DateTime[] {DateTime.MinValue} ;
			P003116_n102FECabTmstFirma = new bool[] {false} ;
			P003116_A3FECabId = new long[1] ;
			P003116_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			P003117_A1EmpresaId = new long[1] ;
			P003117_A103FECabEstadoFactura = new string[] {""} ;
			P003117_n103FECabEstadoFactura = new bool[] {false} ;
			P003117_A310FEFacturaEsExterna = new short[1] ;
			P003117_n310FEFacturaEsExterna = new bool[] {false} ;
			P003117_A102FECabTmstFirma = new DateTime[] {DateTime.MinValue} ;
			P003117_n102FECabTmstFirma = new bool[] {false} ;
			P003117_A3FECabId = new long[1] ;
			P003117_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			P003118_A1EmpresaId = new long[1] ;
			P003118_A288MailMensajeProcesado = new short[1] ;
			P003118_A287MailMensajeEntradaSalida = new string[] {""} ;
			P003118_A326MailMensajeErrorBool = new short[1] ;
			P003118_A282MailMensajeId = new long[1] ;
			A287MailMensajeEntradaSalida = "";
			AV35EnviarMailDirecto = "";
			AV32cantmailsinprocesar = "";
			AV30asuntoX = "";
			AV31body = "";
			AV38errorMsg = "";
			AV36EnviaSiempre = "";
			// The outer array follows cursor indices 0 to 16; update cursors (0 to 6 and 13) get
			// empty entries, and each select's buffers are listed in column order to match
			// getResults.
			pr_default = new DataStoreProvider(context, new acontrolesdiarios__default(),
				new Object[][] {
					new Object[] {
					}
					, new Object[] {
					}
					, new Object[] {
					}
					, new Object[] {
					}
					, new Object[] {
					}
					, new Object[] {
					}
					, new Object[] {
					}
					, new Object[] {
					P00319_A1EmpresaId
					}
					, new Object[] {
					P003110_A169EmpresaRUC, P003110_A1EmpresaId
					}
					, new Object[] {
					P003111_A169EmpresaRUC, P003111_A1EmpresaId
					}
					, new Object[] {
					P003112_A170EmpresaRazonSocial, P003112_A1EmpresaId, P003112_A169EmpresaRUC, P003112_A174EmpresaCorreo
					}
					, new Object[] {
					P003113_A1EmpresaId, P003113_A324FEFacturaSincronizada, P003113_n324FEFacturaSincronizada, P003113_A310FEFacturaEsExterna, P003113_n310FEFacturaEsExterna, P003113_A102FECabTmstFirma, P003113_n102FECabTmstFirma, P003113_A3FECabId, P003113_A2FEFechaAlta
					}
					, new Object[] {
					P003114_A1EmpresaId, P003114_A344FEFinInterfase, P003114_n344FEFinInterfase, P003114_A103FECabEstadoFactura, P003114_n103FECabEstadoFactura, P003114_A310FEFacturaEsExterna, P003114_n310FEFacturaEsExterna, P003114_A102FECabTmstFirma, P003114_n102FECabTmstFirma, P003114_A3FECabId,
					P003114_A2FEFechaAlta
					}
					, new Object[] {
					}
					, new Object[] {
					P003116_A1EmpresaId, P003116_A103FECabEstadoFactura, P003116_n103FECabEstadoFactura, P003116_A310FEFacturaEsExterna, P003116_n310FEFacturaEsExterna, P003116_A102FECabTmstFirma, P003116_n102FECabTmstFirma, P003116_A3FECabId, P003116_A2FEFechaAlta
					}
					, new Object[] {
					P003117_A1EmpresaId, P003117_A103FECabEstadoFactura, P003117_n103FECabEstadoFactura, P003117_A310FEFacturaEsExterna, P003117_n310FEFacturaEsExterna, P003117_A102FECabTmstFirma, P003117_n102FECabTmstFirma, P003117_A3FECabId, P003117_A2FEFechaAlta
					}
					, new Object[] {
					P003118_A1EmpresaId, P003118_A288MailMensajeProcesado, P003118_A287MailMensajeEntradaSalida, P003118_A326MailMensajeErrorBool, P003118_A282MailMensajeId
					}
				}
			);
			/* GeneXus formulas. */
			Gx_date = DateTimeUtil.Today( context);
			// The program name is passed to every prcdebugfile call as the log source.
			AV59Pgmname = "AControlesDiarios";
			// Clears the error code set in the context before any statement runs.
			context.Gx_err = 0;
		}

		private short AV9caeDiasVenc ;
		private short AV46certificadoDiasVenc ;
		private short AV16i ;
		private short AV26SincronizarFacturas ;
		private short AV27unicoMail ;
		private short A324FEFacturaSincronizada ;
		private short A310FEFacturaEsExterna ;
		private short A288MailMensajeProcesado ;
		private short A326MailMensajeErrorBool ;
		private short GXt_int1 ;
		private int AV60GXV1 ;
		private int AV33contarmails ;
		private int AV34contarmailserror ;
		private long A1EmpresaId ;
		private long A169EmpresaRUC ;
		private long A3FECabId ;
		private long A282MailMensajeId ;
		/// <summary>
		/// Receives each new MailMensaje id from prcgetnextmailmensajeid before it is copied into
		/// the SDT.
		/// </summary>
		private long GXt_int2 ;
		private string Gx_emsg ;
		private string AV48SoloCAES ;
		private string AV59Pgmname ;
		private string A344FEFinInterfase ;
		private string A103FECabEstadoFactura ;
		private string A287MailMensajeEntradaSalida ;
		private string AV35EnviarMailDirecto ;
		private string AV32cantmailsinprocesar ;
		private DateTime A102FECabTmstFirma ;
		private DateTime Gx_date ;
		private DateTime A2FEFechaAlta ;
		private bool BRK3112 ;
		/// <summary>
		/// The n-prefixed flags hold each column's null indicator read through wasNull, and
		/// n344FEFinInterfase is also sent with the UPDATE.
		/// </summary>
		private bool n324FEFacturaSincronizada ;
		private bool n310FEFacturaEsExterna ;
		private bool n102FECabTmstFirma ;
		private bool n344FEFinInterfase ;
		private bool n103FECabEstadoFactura ;
		private bool AV39error1 ;
		private string A162ParametroCode ;
		private string A163ParametroValor ;
		private string AV8ParametroValor ;
		private string A170EmpresaRazonSocial ;
		private string A174EmpresaCorreo ;
		private string AV18destinatario ;
		private string AV20destinatario2 ;
		private string AV23destinatario3 ;
		private string AV19EmpresaCorreo ;
		private string AV24mensajeConcatenado ;
		private string AV29varcharControl ;
		private string AV49varchar ;
		private string AV52lineavarchar ;
		private string AV30asuntoX ;
		private string AV31body ;
		private string AV38errorMsg ;
		private string AV36EnviaSiempre ;
		private IGxDataStore dsCouldAPP ;
		private IGxDataStore dsDefault ;
		private IDataStoreProvider pr_default ;
		/// <summary>
		/// Row buffers named after their cursor; the same array objects must stay registered in
		/// pr_default, so they are filled in place and never reassigned after initialize().
		/// </summary>
		private long[] P00319_A1EmpresaId ;
		private long[] P003110_A169EmpresaRUC ;
		private long[] P003110_A1EmpresaId ;
		private long[] P003111_A169EmpresaRUC ;
		private long[] P003111_A1EmpresaId ;
		private string[] P003112_A170EmpresaRazonSocial ;
		private long[] P003112_A1EmpresaId ;
		private long[] P003112_A169EmpresaRUC ;
		private string[] P003112_A174EmpresaCorreo ;
		private long[] P003113_A1EmpresaId ;
		private short[] P003113_A324FEFacturaSincronizada ;
		private bool[] P003113_n324FEFacturaSincronizada ;
		private short[] P003113_A310FEFacturaEsExterna ;
		private bool[] P003113_n310FEFacturaEsExterna ;
		private DateTime[] P003113_A102FECabTmstFirma ;
		private bool[] P003113_n102FECabTmstFirma ;
		private long[] P003113_A3FECabId ;
		private DateTime[] P003113_A2FEFechaAlta ;
		private long[] P003114_A1EmpresaId ;
		private string[] P003114_A344FEFinInterfase ;
		private bool[] P003114_n344FEFinInterfase ;
		private string[] P003114_A103FECabEstadoFactura ;
		private bool[] P003114_n103FECabEstadoFactura ;
		private short[] P003114_A310FEFacturaEsExterna ;
		private bool[] P003114_n310FEFacturaEsExterna ;
		private DateTime[] P003114_A102FECabTmstFirma ;
		private bool[] P003114_n102FECabTmstFirma ;
		private long[] P003114_A3FECabId ;
		private DateTime[] P003114_A2FEFechaAlta ;
		private long[] P003116_A1EmpresaId ;
		private string[] P003116_A103FECabEstadoFactura ;
		private bool[] P003116_n103FECabEstadoFactura ;
		private short[] P003116_A310FEFacturaEsExterna ;
		private bool[] P003116_n310FEFacturaEsExterna ;
		private DateTime[] P003116_A102FECabTmstFirma ;
		private bool[] P003116_n102FECabTmstFirma ;
		private long[] P003116_A3FECabId ;
		private DateTime[] P003116_A2FEFechaAlta ;
		private long[] P003117_A1EmpresaId ;
		private string[] P003117_A103FECabEstadoFactura ;
		private bool[] P003117_n103FECabEstadoFactura ;
		private short[] P003117_A310FEFacturaEsExterna ;
		private bool[] P003117_n310FEFacturaEsExterna ;
		private DateTime[] P003117_A102FECabTmstFirma ;
		private bool[] P003117_n102FECabTmstFirma ;
		private long[] P003117_A3FECabId ;
		private DateTime[] P003117_A2FEFechaAlta ;
		private long[] P003118_A1EmpresaId ;
		private short[] P003118_A288MailMensajeProcesado ;
		private string[] P003118_A287MailMensajeEntradaSalida ;
		private short[] P003118_A326MailMensajeErrorBool ;
		private long[] P003118_A282MailMensajeId ;
		/// <summary>
		/// Parallel lists of mail bodies (AV11mensaje) and subjects (AV12asunto); index i of each
		/// describes the same message.
		/// </summary>
		[ObjectCollection(ItemType=typeof( string ))]
		private IGxCollection AV11mensaje ;
		[ObjectCollection(ItemType=typeof( string ))]
		private IGxCollection AV12asunto ;
		[ObjectCollection(ItemType=typeof( SdtCAES_Reportados_CAES_ReportadosItem ))]
		private IGxCollection AV50CAES_Reportados ;
		private SdtMailMensaje AV17MailMensaje ;
		private SdtCAES_Reportados_CAES_ReportadosItem AV51CAES_Reportado ;
	}

	/// <summary>
	/// Holds the SQL and parameter definitions for pr_default and copies each fetched row into the
	/// buffers registered in initialize().
	/// </summary>
	public class acontrolesdiarios__default : IDataStoreHelper
	{
		/// <summary>
		/// The position of each cursor in this array is the index used with pr_default.execute, so
		/// the order must match executePrivate() and getResults.
		/// </summary>
		public Cursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
				 new UpdateCursor(def[0])
				,new UpdateCursor(def[1])
				,new UpdateCursor(def[2])
				,new UpdateCursor(def[3])
				,new UpdateCursor(def[4])
				,new UpdateCursor(def[5])
				,new UpdateCursor(def[6])
				,new ForEachCursor(def[7])
				,new ForEachCursor(def[8])
				,new ForEachCursor(def[9])
				,new ForEachCursor(def[10])
				,new ForEachCursor(def[11])
				,new ForEachCursor(def[12])
				,new UpdateCursor(def[13])
				,new ForEachCursor(def[14])
				,new ForEachCursor(def[15])
				,new ForEachCursor(def[16])
			};
		}

		/// <summary>
		/// Static, so the definitions are built once and shared by every instance.
		/// </summary>
		private static CursorDef[] def;
		/// <summary>
		/// Builds the definitions lazily on the first getCursors() call.
		/// </summary>
		private void cursorDefinitions( )
		{
			// When def is already set, the existing definitions are reused unchanged.
			if ( def == null )
			{
				Object[] prmP00312;
				// Two-parameter list shared by the seven parameter inserts (cursors 0 to 6).
				prmP00312 = new Object[] {
				new ParDef("ParametroCode",GXType.VarChar,60,0) ,
				new ParDef("ParametroValor",GXType.VarChar,256,0)
				};
				Object[] prmP00319;
				prmP00319 = new Object[] {
				};
				Object[] prmP003113;
				prmP003113 = new Object[] {
				new ParDef("EmpresaId",GXType.Int64,10,0) ,
				new ParDef("Gx_date",GXType.Date,8,0)
				};
				Object[] prmP003115;
				// Parameter order follows the placeholders of the UPDATE in cursor 13;
				// FEFinInterfase is Nullable, which is why the caller sends a null flag with it.
				prmP003115 = new Object[] {
				new ParDef("FEFinInterfase",GXType.Char,1,0){Nullable=true} ,
				new ParDef("EmpresaId",GXType.Int64,10,0) ,
				new ParDef("FEFechaAlta",GXType.Date,8,0) ,
				new ParDef("FECabId",GXType.Int64,15,0)
				};
				Object[] prmP003118;
				prmP003118 = new Object[] {
				new ParDef("EmpresaId",GXType.Int64,10,0)
				};
				// ON CONFLICT DO NOTHING makes each insert a no-op when the row already exists, so
				// a re-run leaves stored values alone.
				string sqlP00312 = "INSERT INTO Parametros(ParametroCode, ParametroValor) VALUES(:ParametroCode, :ParametroValor) ON CONFLICT DO NOTHING";
				// Shared base query for cursors 14 and 15, which append their own signature and
				// state filters and ORDER BY FECabId.
				string sqlFEFactura = "SELECT EmpresaId, FECabEstadoFactura, FEFacturaEsExterna, FECabTmstFirma, FECabId, FEFechaAlta FROM FEFactura WHERE EmpresaId = :EmpresaId and FEFechaAlta = :Gx_date and FEFacturaEsExterna = 0";
				// CursorDef names only label the statements; the positions in this array are what
				// the cursor indices refer to.
				def= new CursorDef[] {
					 new CursorDef("P00312", sqlP00312, prmP00312)
					,new CursorDef("P00313", sqlP00312, prmP00312)
					,new CursorDef("P00314", sqlP00312, prmP00312)
					,new CursorDef("P00315", sqlP00312, prmP00312)
					,new CursorDef("P00316", sqlP00312, prmP00312)
					,new CursorDef("P00317", sqlP00312, prmP00312)
					,new CursorDef("P00318", sqlP00312, prmP00312)
					,new CursorDef("P00319", "SELECT EmpresaId FROM Empresa ORDER BY EmpresaId", prmP00319)
					,new CursorDef("P003110", "SELECT EmpresaRUC, EmpresaId FROM Empresa ORDER BY EmpresaRUC", prmP00319)
					,new CursorDef("P003111", "SELECT EmpresaRUC, EmpresaId FROM Empresa ORDER BY EmpresaRUC", prmP00319)
					,new CursorDef("P003112", "SELECT EmpresaRazonSocial, EmpresaId, EmpresaRUC, EmpresaCorreo FROM Empresa ORDER BY EmpresaId", prmP00319)
					,new CursorDef("P003113", "SELECT EmpresaId, FEFacturaSincronizada, FEFacturaEsExterna, FECabTmstFirma, FECabId, FEFechaAlta FROM FEFactura WHERE EmpresaId = :EmpresaId and FEFechaAlta = :Gx_date and FEFacturaEsExterna = 0 and FEFacturaSincronizada = 0 and not FECabTmstFirma IS NULL ORDER BY FECabId", prmP003113)
					,new CursorDef("P003114", "SELECT EmpresaId, FEFinInterfase, FECabEstadoFactura, FEFacturaEsExterna, FECabTmstFirma, FECabId, FEFechaAlta FROM FEFactura WHERE EmpresaId = :EmpresaId and FEFechaAlta = :Gx_date and FEFacturaEsExterna = 0 and not FECabTmstFirma IS NULL and FECabEstadoFactura = 'BE' ORDER BY FECabId", prmP003113)
					,new CursorDef("P003115", "UPDATE FEFactura SET FEFinInterfase=:FEFinInterfase WHERE EmpresaId = :EmpresaId AND FEFechaAlta = :FEFechaAlta AND FECabId = :FECabId", prmP003115)
					,new CursorDef("P003116", sqlFEFactura + " and not FECabTmstFirma IS NULL and FECabEstadoFactura = 'BS' ORDER BY FECabId", prmP003113)
					,new CursorDef("P003117", sqlFEFactura + " and FECabTmstFirma IS NULL and FECabEstadoFactura = 'EF' ORDER BY FECabId", prmP003113)
					,new CursorDef("P003118", "SELECT EmpresaId, MailMensajeProcesado, MailMensajeEntradaSalida, MailMensajeErrorBool, MailMensajeId FROM MailMensaje WHERE EmpresaId = :EmpresaId and MailMensajeEntradaSalida = 'S' and MailMensajeProcesado = 0 ORDER BY MailMensajeId", prmP003118)
				};
			}
		}

		/// <summary>
		/// Copies the current row of a select cursor into its buffers; the column numbers start at
		/// 1 and follow the SELECT list.
		/// </summary>
		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object[] buf )
		{
			// Update cursors (0 to 6 and 13) return no rows and so have no case here.
			switch ( cursor )
			{
				// Cursor 7 returns one column, EmpresaId.
				case 7 :
					((long[]) buf[0])[0] = rslt.getLong(1);
					return;
				// Cursors 8 and 9 share the same SELECT and the same buffer layout, so one case
				// serves both.
				case 8 :
				case 9 :
					((long[]) buf[0])[0] = rslt.getLong(1);
					((long[]) buf[1])[0] = rslt.getLong(2);
					return;
				case 10 :
					((string[]) buf[0])[0] = rslt.getVarchar(1);
					((long[]) buf[1])[0] = rslt.getLong(2);
					((long[]) buf[2])[0] = rslt.getLong(3);
					((string[]) buf[3])[0] = rslt.getVarchar(4);
					return;
				// Each nullable column is read and then its wasNull flag is stored in the next
				// buffer, which keeps values and null flags in pairs.
				case 11 :
					((long[]) buf[0])[0] = rslt.getLong(1);
					((short[]) buf[1])[0] = rslt.getShort(2);
					((bool[]) buf[2])[0] = rslt.wasNull(2);
					((short[]) buf[3])[0] = rslt.getShort(3);
					((bool[]) buf[4])[0] = rslt.wasNull(3);
					((DateTime[]) buf[5])[0] = rslt.getGXDateTime(4);
					((bool[]) buf[6])[0] = rslt.wasNull(4);
					((long[]) buf[7])[0] = rslt.getLong(5);
					((DateTime[]) buf[8])[0] = rslt.getGXDate(6);
					return;
				case 12 :
					((long[]) buf[0])[0] = rslt.getLong(1);
					((string[]) buf[1])[0] = rslt.getString(2, 1);
					((bool[]) buf[2])[0] = rslt.wasNull(2);
					((string[]) buf[3])[0] = rslt.getString(3, 2);
					((bool[]) buf[4])[0] = rslt.wasNull(3);
					((short[]) buf[5])[0] = rslt.getShort(4);
					((bool[]) buf[6])[0] = rslt.wasNull(4);
					((DateTime[]) buf[7])[0] = rslt.getGXDateTime(5);
					((bool[]) buf[8])[0] = rslt.wasNull(5);
					((long[]) buf[9])[0] = rslt.getLong(6);
					((DateTime[]) buf[10])[0] = rslt.getGXDate(7);
					return;
				// Cursors 14 and 15 return the same columns, so one case serves both; getString(2,
				// 2) reads the state as two characters.
				case 14 :
				case 15 :
					((long[]) buf[0])[0] = rslt.getLong(1);
					((string[]) buf[1])[0] = rslt.getString(2, 2);
					((bool[]) buf[2])[0] = rslt.wasNull(2);
					((short[]) buf[3])[0] = rslt.getShort(3);
					((bool[]) buf[4])[0] = rslt.wasNull(3);
					((DateTime[]) buf[5])[0] = rslt.getGXDateTime(4);
					((bool[]) buf[6])[0] = rslt.wasNull(4);
					((long[]) buf[7])[0] = rslt.getLong(5);
					((DateTime[]) buf[8])[0] = rslt.getGXDate(6);
					return;
				case 16 :
					((long[]) buf[0])[0] = rslt.getLong(1);
					((short[]) buf[1])[0] = rslt.getShort(2);
					((string[]) buf[2])[0] = rslt.getString(3, 1);
					((short[]) buf[3])[0] = rslt.getShort(4);
					((long[]) buf[4])[0] = rslt.getLong(5);
					return;
			}
		}
	}

}
