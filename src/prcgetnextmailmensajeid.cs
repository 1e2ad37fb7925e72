/*
 * Computes the next id from a MAX aggregate over the company's rows. MAX with no GROUP BY yields
 * exactly one row, so the result is read without checking the cursor status.
 */
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
namespace GeneXus.Programs
{
	/* Next MailMensajeId of the company: its highest id + 1, 1 when it has none. */
	public class prcgetnextmailmensajeid : GXProcedure
	{
		public prcgetnextmailmensajeid( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( long aP0_EmpresaId ,
		                     out long aP1_MailMensajeId )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV9MailMensajeId = 0 ;
			initialize();
			executePrivate();
			aP1_MailMensajeId=this.AV9MailMensajeId;
		}

		void executePrivate( )
		{
			/* Using cursor P00052 */
			pr_default.execute(0, new Object[] {AV8EmpresaId});
			// With ids 1, 2 and 7 for the company, MAX is 7 and the result is 8. The buffer starts
			// as 0 from new long[1].
			AV9MailMensajeId = P00052_A282MailMensajeId[0]+1;
			pr_default.close(0);
			cleanup();
		}

		public void cleanup( )
		{
			exitApplication();
		}

		public override void initialize( )
		{
			P00052_A282MailMensajeId = new long[1] ;
			pr_default = new DataStoreProvider(context, new prcgetnextmailmensajeid__default(),
				new Object[][] {
					new Object[] {
					P00052_A282MailMensajeId
					}
				}
			);
		}

		private long AV8EmpresaId ;
		private long AV9MailMensajeId ;
		private long[] P00052_A282MailMensajeId ;
		private IDataStoreProvider pr_default ;
	}

	public class prcgetnextmailmensajeid__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new ForEachCursor(new CursorDef("P00052", "SELECT MAX(MailMensajeId) FROM MailMensaje WHERE EmpresaId = :EmpresaId", new Object[] {
				new ParDef("EmpresaId",GXType.Int64,10,0)
				}))
			};
		}

		/// <summary>
		/// Column 1 holds the MAX value, read as a long.
		/// </summary>
		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object[] buf )
		{
			((long[]) buf[0])[0] = rslt.getLong(1);
		}
	}
}
