/*
 * Runs a single UPDATE over the company's MailMensaje rows, then commits all of the context's data
 * stores in cleanup. A row qualifies when it is outgoing ('S'), has MailMensajeProcesado 1 and has
 * no send time. Setting the flag back to 0 leaves every other column, including MailMensajeError,
 * as it was.
 */
using System;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
namespace GeneXus.Programs
{
	/* Puts the company's outgoing mails marked processed but never sent back in the queue. */
	public class reprocesamailsyaprocesados : GXProcedure
	{
		public reprocesamailsyaprocesados( IGxContext context )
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
			// The id is passed by ref, but nothing here changes it.
			aP0_EmpresaId=this.A1EmpresaId;
		}

		void executePrivate( )
		{
			/* Optimized UPDATE. */
			/* Using cursor P00072 */
			pr_default.execute(0, new Object[] {A1EmpresaId});
			// Rows that have a send time stay processed. A second run touches only rows that were
			// set back to 1 after the first run and still have no send time.
			pr_default.close(0);
			dsDefault.SmartCacheProvider.SetUpdated("MailMensaje") ;
			/* End optimized UPDATE. */
			cleanup();
		}

		public void cleanup( )
		{
			context.CommitDataStores("reprocesamailsyaprocesados");
			exitApplication();
		}

		public override void initialize( )
		{
			pr_default = new DataStoreProvider(context, new reprocesamailsyaprocesados__default(),
				new Object[][] {
					new Object[] {
					}
				}
			);
		}

		private long A1EmpresaId ;
		private IGxDataStore dsDefault ;
		private IDataStoreProvider pr_default ;
	}

	public class reprocesamailsyaprocesados__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new UpdateCursor(new CursorDef("P00072", "UPDATE MailMensaje SET MailMensajeProcesado=0 WHERE EmpresaId = :EmpresaId and MailMensajeEntradaSalida = 'S' and MailMensajeProcesado = 1 and MailMensajeFechaHoraEnvio IS NULL", new Object[] {
				new ParDef("EmpresaId",GXType.Int64,10,0)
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
