/*
 * Seeds five parameter rows for one company by running one INSERT once per code. executePrivate
 * sets the shared fields A162ParametroCode and A164EmpresaParametroValor before each call to S111,
 * which binds whatever they hold at that moment. The value field is assigned only where it
 * changes, so the order of the assignments decides each default. cleanup then commits all of the
 * context's data stores.
 */
using System;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
namespace GeneXus.Programs
{
	/* Inserts the company's missing parameters; a value that exists is kept. */
	public class crea_todos_parametros : GXProcedure
	{
		public crea_todos_parametros( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsDefault = context.GetDataStore("Default");
		}

		public void execute( ref long aP0_EmpresaId )
		{
			this.A1EmpresaId = aP0_EmpresaId;
			initialize();
			executePrivate();
			aP0_EmpresaId=this.A1EmpresaId;
		}

		void executePrivate( )
		{
			A162ParametroCode = "EMAIL_DESTINATARIO_AVISOS";
			// This empty value carries over to the next three codes, because neither S111 nor the
			// code assignments reset it.
			A164EmpresaParametroValor = "";
			S111 ();
			A162ParametroCode = "EMAIL_DESTINATARIO_AVISOS_2";
			S111 ();
			A162ParametroCode = "EMAIL_DESTINATARIO_AVISOS_3";
			S111 ();
			A162ParametroCode = "SMTP_SERVIDOR";
			S111 ();
			A162ParametroCode = "SMTP_PUERTO";
			// This is set only after the three mail codes and SMTP_SERVIDOR have been inserted, so
			// only the last call binds 25.
			A164EmpresaParametroValor = "25";
			S111 ();
			cleanup();
		}

		protected void S111( )
		{
			/* 'CREAPARAMETRO' Routine */
			/* Using cursor P00032 */
			pr_default.execute(0, new Object[] {A1EmpresaId, A162ParametroCode, A164EmpresaParametroValor});
			// Because of ON CONFLICT DO NOTHING, a repeat run inserts nothing for codes the
			// company already has, and their current values stay as they are.
			pr_default.close(0);
			dsDefault.SmartCacheProvider.SetUpdated("EmpresaParametros") ;
		}

		public void cleanup( )
		{
			context.CommitDataStores("crea_todos_parametros");
			exitApplication();
		}

		public override void initialize( )
		{
			A162ParametroCode = "";
			A164EmpresaParametroValor = "";
			pr_default = new DataStoreProvider(context, new crea_todos_parametros__default(),
				new Object[][] {
					new Object[] {
					}
				}
			);
		}

		private long A1EmpresaId ;
		private string A162ParametroCode ;
		private string A164EmpresaParametroValor ;
		private IGxDataStore dsDefault ;
		private IDataStoreProvider pr_default ;
	}

	public class crea_todos_parametros__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			// ON CONFLICT is PostgreSQL syntax. With no conflict target, any unique violation
			// skips the row instead of raising an error.
			return new Cursor[] {
				new UpdateCursor(new CursorDef("P00032", "INSERT INTO EmpresaParametros(EmpresaId, ParametroCode, EmpresaParametroValor) VALUES(:EmpresaId, :ParametroCode, :EmpresaParametroValor) ON CONFLICT DO NOTHING", new Object[] {
				new ParDef("EmpresaId",GXType.Int64,10,0) ,
				new ParDef("ParametroCode",GXType.VarChar,60,0) ,
				new ParDef("EmpresaParametroValor",GXType.VarChar,256,0)
				}))
			};
		}

		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object[] buf )
		{
		}
	}
}
