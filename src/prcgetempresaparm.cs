/*
 * Looks up one row by company and code with a single query and copies its value out. execute
 * resets the output to "" before the query runs, so a missing row leaves it empty rather than
 * carrying a previous value. enviarcorreodatosenparam reads its SMTP settings through this
 * procedure.
 */
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
namespace GeneXus.Programs
{
	/* Value of a company's parameter (EmpresaParametros); "" when it is missing. */
	public class prcgetempresaparm : GXProcedure
	{
		public prcgetempresaparm( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( long aP0_EmpresaId ,
		                     string aP1_ParametroCode ,
		                     out string aP2_EmpresaParametroValor )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV9ParametroCode = aP1_ParametroCode;
			this.AV10EmpresaParametroValor = "" ;
			initialize();
			executePrivate();
			aP2_EmpresaParametroValor=this.AV10EmpresaParametroValor;
		}

		void executePrivate( )
		{
			/* Using cursor P00022 */
			pr_default.execute(0, new Object[] {AV8EmpresaId, AV9ParametroCode});
			// Only the first row is read, and status 101 means no row matched. A row with an empty
			// value and a missing row both give "", so callers cannot tell the two apart.
			if ( (pr_default.getStatus(0) != 101) )
			{
				AV10EmpresaParametroValor = P00022_A164EmpresaParametroValor[0];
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
			// getResults writes column 1 of the current row into element 0.
			P00022_A164EmpresaParametroValor = new string[] {""} ;
			pr_default = new DataStoreProvider(context, new prcgetempresaparm__default(),
				new Object[][] {
					new Object[] {
					P00022_A164EmpresaParametroValor
					}
				}
			);
		}

		private long AV8EmpresaId ;
		private string AV9ParametroCode ;
		private string AV10EmpresaParametroValor ;
		private string[] P00022_A164EmpresaParametroValor ;
		private IDataStoreProvider pr_default ;
	}

	public class prcgetempresaparm__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new ForEachCursor(new CursorDef("P00022", "SELECT EmpresaParametroValor FROM EmpresaParametros WHERE EmpresaId = :EmpresaId and ParametroCode = :ParametroCode", new Object[] {
				new ParDef("EmpresaId",GXType.Int64,10,0) ,
				new ParDef("ParametroCode",GXType.VarChar,60,0)
				}))
			};
		}

		/// <summary>
		/// Column 1 is EmpresaParametroValor, read as varchar.
		/// </summary>
		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object[] buf )
		{
			((string[]) buf[0])[0] = rslt.getVarchar(1);
		}
	}
}
