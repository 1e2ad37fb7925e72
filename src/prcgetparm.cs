/*
 * Reads one global row by code alone, with no company filter, and returns its value. The output is
 * set to "" in execute before the query, so a missing code yields an empty string.
 * vrf_caes_firmadigital reads its two day limits through this procedure.
 */
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
namespace GeneXus.Programs
{
	/* Value of a global parameter (Parametros); "" when it is missing. */
	public class prcgetparm : GXProcedure
	{
		public prcgetparm( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( string aP0_ParametroCode ,
		                     out string aP1_ParametroValor )
		{
			this.AV8ParametroCode = aP0_ParametroCode;
			this.AV9ParametroValor = "" ;
			initialize();
			executePrivate();
			aP1_ParametroValor=this.AV9ParametroValor;
		}

		void executePrivate( )
		{
			/* Using cursor P00012 */
			pr_default.execute(0, new Object[] {AV8ParametroCode});
			// Only the first matching row is used, and status 101 means none matched.
			if ( (pr_default.getStatus(0) != 101) )
			{
				AV9ParametroValor = P00012_A163ParametroValor[0];
			}
			pr_default.close(0);
			cleanup();
		}

		public void cleanup( )
		{
			exitApplication();
		}

		public override void initialize( )
		{
			// getResults writes column 1, ParametroValor, into element 0 after each fetch.
			P00012_A163ParametroValor = new string[] {""} ;
			pr_default = new DataStoreProvider(context, new prcgetparm__default(),
				new Object[][] {
					new Object[] {
					P00012_A163ParametroValor
					}
				}
			);
		}

		private string AV8ParametroCode ;
		private string AV9ParametroValor ;
		private string[] P00012_A163ParametroValor ;
		private IDataStoreProvider pr_default ;
	}

	public class prcgetparm__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new ForEachCursor(new CursorDef("P00012", "SELECT ParametroValor FROM Parametros WHERE ParametroCode = :ParametroCode", new Object[] {
				new ParDef("ParametroCode",GXType.VarChar,60,0)
				}))
			};
		}

		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object[] buf )
		{
			((string[]) buf[0])[0] = rslt.getVarchar(1);
		}
	}
}
