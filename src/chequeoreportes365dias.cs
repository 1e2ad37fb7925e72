/*
 * Builds the text from one query by appending a line for each returned date. execute copies the
 * company id in, and initialize sets today's date and binds the one-column buffer to cursor 0.
 * executePrivate then computes the start of the window and walks the rows in date order. The query
 * does all the filtering: it returns distinct invoice dates in the window and drops those with a
 * matching Resumen row, so the loop only formats.
 */
using System;
using System.Globalization;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;
namespace GeneXus.Programs
{
	/* One line per day of the last 365 before today on which the company has invoices and no
	   accepted ("AS") daily report; "" when there is none. */
	public class chequeoreportes365dias : GXProcedure
	{
		public chequeoreportes365dias( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( ref long aP0_EmpresaId ,
		                     out string aP1_Texto )
		{
			this.A1EmpresaId = aP0_EmpresaId;
			this.AV8Texto = "" ;
			initialize();
			executePrivate();
			// The id is passed by ref, but nothing here changes it, so the caller gets the same
			// value back.
			aP0_EmpresaId=this.A1EmpresaId;
			aP1_Texto=this.AV8Texto;
		}

		void executePrivate( )
		{
			// Taking today as day D, the window includes day D-365 and excludes D itself, because
			// the query uses < Gx_date. Invoices dated today are therefore not listed.
			AV9FechaDesde = Gx_date.AddDays( -365);
			/* Using cursor P00092 */
			pr_default.execute(0, new Object[] {A1EmpresaId, AV9FechaDesde, Gx_date});
			// Status 101 marks the end of the cursor. When no rows match, the loop is skipped and
			// the text stays empty.
			while ( (pr_default.getStatus(0) != 101) )
			{
				A2FEFechaAlta = P00092_A2FEFechaAlta[0];
				// The invariant culture keeps the slashes of dd/MM/yyyy whatever the thread
				// culture is. Each line ends in a newline, so any non-empty result ends with one.
				AV8Texto = AV8Texto + A2FEFechaAlta.ToString( "dd/MM/yyyy", CultureInfo.InvariantCulture) + " SIN REPORTE DIARIO ACEPTADO" + StringUtil.NewLine( );
				pr_default.readNext(0);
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
			// getResults writes each row's date into element 0 of this array, and executePrivate
			// reads it after every fetch.
			P00092_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			pr_default = new DataStoreProvider(context, new chequeoreportes365dias__default(),
				new Object[][] {
					new Object[] {
					P00092_A2FEFechaAlta
					}
				}
			);
			/* GeneXus formulas. */
			Gx_date = DateTimeUtil.Today( context);
		}

		private long A1EmpresaId ;
		private string AV8Texto ;
		private DateTime AV9FechaDesde ;
		private DateTime A2FEFechaAlta ;
		private DateTime Gx_date ;
		private DateTime[] P00092_A2FEFechaAlta ;
		private IDataStoreProvider pr_default ;
	}

	public class chequeoreportes365dias__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new ForEachCursor(new CursorDef("P00092", "SELECT DISTINCT T1.FEFechaAlta FROM FEFactura T1 WHERE T1.EmpresaId = :EmpresaId and T1.FEFechaAlta >= :AV9FechaDesde and T1.FEFechaAlta < :Gx_date and not exists (SELECT 1 FROM Resumen T2 WHERE T2.EmpresaId = T1.EmpresaId and T2.ResumenFecha = T1.FEFechaAlta and T2.ResumenEstado = 'AS') ORDER BY T1.FEFechaAlta", new Object[] {
				new ParDef("EmpresaId",GXType.Int64,10,0) ,
				new ParDef("AV9FechaDesde",GXType.Date,8,0) ,
				new ParDef("Gx_date",GXType.Date,8,0)
				}))
			};
		}

		/// <summary>
		/// Column 1 is the only selected column, FEFechaAlta, and is read as a date.
		/// </summary>
		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object[] buf )
		{
			((DateTime[]) buf[0])[0] = rslt.getGXDate(1);
		}
	}
}
