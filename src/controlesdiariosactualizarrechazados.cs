/*
 * Runs one UPDATE for the given company and invoice state, then commits. The constructor takes the
 * Default store, and executePrivate runs the statement and marks FEFactura as changed in that
 * store's cache. cleanup commits every data store of the context, so any uncommitted work the
 * caller left on the same context is committed along with it.
 */
using System;
using GeneXus.Application;
using GeneXus.Data;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
namespace GeneXus.Programs
{
	/* Flags with FEFinInterfase "E" every invoice of the company in the given state not yet flagged. */
	public class controlesdiariosactualizarrechazados : GXProcedure
	{
		public controlesdiariosactualizarrechazados( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsDefault = context.GetDataStore("Default");
		}

		public void execute( long aP0_EmpresaId ,
		                     string aP1_FECabEstadoFactura )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV9FECabEstadoFactura = aP1_FECabEstadoFactura;
			initialize();
			executePrivate();
		}

		void executePrivate( )
		{
			/* Optimized UPDATE. */
			/* Using cursor P00062 */
			pr_default.execute(0, new Object[] {AV8EmpresaId, AV9FECabEstadoFactura});
			// The WHERE clause skips rows already at E, so a second run with the same arguments
			// changes nothing. NULL needs its own test because NULL <> 'E' is not true in SQL.
			pr_default.close(0);
			dsDefault.SmartCacheProvider.SetUpdated("FEFactura") ;
			/* End optimized UPDATE. */
			cleanup();
		}

		public void cleanup( )
		{
			context.CommitDataStores("controlesdiariosactualizarrechazados");
			exitApplication();
		}

		public override void initialize( )
		{
			pr_default = new DataStoreProvider(context, new controlesdiariosactualizarrechazados__default(),
				new Object[][] {
					new Object[] {
					}
				}
			);
		}

		private long AV8EmpresaId ;
		private string AV9FECabEstadoFactura ;
		private IGxDataStore dsDefault ;
		private IDataStoreProvider pr_default ;
	}

	public class controlesdiariosactualizarrechazados__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new UpdateCursor(new CursorDef("P00062", "UPDATE FEFactura SET FEFinInterfase='E' WHERE EmpresaId = :EmpresaId and FECabEstadoFactura = :FECabEstadoFactura and (FEFinInterfase IS NULL or FEFinInterfase <> 'E')", new Object[] {
				new ParDef("EmpresaId",GXType.Int64,10,0) ,
				new ParDef("FECabEstadoFactura",GXType.Char,2,0)
				}))
			};
		}

		/// <summary>
		/// An UPDATE returns no rows, so there is nothing to read.
		/// </summary>
		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object[] buf )
		{
		}
	}
}
