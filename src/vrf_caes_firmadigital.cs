/*
 * Builds a collection of report items from two sources and returns it serialized, together with
 * its item count. The two day limits are read first through prcgetparm. Cursor 0 then walks the
 * CAE rows that still have numbers left and adds an item for each row within the limit. Cursor 1
 * reads the certificate thumbprint, looks it up in the current user's personal store and adds one
 * item when the certificate is within its limit. Both steps measure against Gx_date, today's date
 * set in initialize, and both reuse AV14Dias and AV15CAES_Reportado as scratch.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;
namespace GeneXus.Programs
{
	/* The company's CAE ranges with numbers left that expire within CAE_DIAS_VENC days, and its
	   certificate when it expires within CERTIFICADO_DIAS_VENC days, as CAES_Reportados XML. */
	public class vrf_caes_firmadigital : GXProcedure
	{
		public vrf_caes_firmadigital( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( long aP0_EmpresaId ,
		                     out string aP1_CAES_ReportadosXml ,
		                     out short aP2_Reportados )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV9CAES_ReportadosXml = "" ;
			this.AV10Reportados = 0 ;
			initialize();
			executePrivate();
			aP1_CAES_ReportadosXml=this.AV9CAES_ReportadosXml;
			aP2_Reportados=this.AV10Reportados;
		}

		void executePrivate( )
		{
			new prcgetparm(context ).execute( "CAE_DIAS_VENC", out  AV11ParametroValor) ;
			// The same variable is reused for the second parameter, so this conversion must run
			// before the next call overwrites it.
			AV12caeDiasVenc = (short)(NumberUtil.Val( AV11ParametroValor, "."));
			new prcgetparm(context ).execute( "CERTIFICADO_DIAS_VENC", out  AV11ParametroValor) ;
			AV13certificadoDiasVenc = (short)(NumberUtil.Val( AV11ParametroValor, "."));
			/* Using cursor P00082 */
			pr_default.execute(0, new Object[] {AV8EmpresaId});
			while ( (pr_default.getStatus(0) != 101) )
			{
				// Both dates are whole days, so TotalDays is an integer. A range that expired 3
				// days ago gives -3, which is below any non-negative limit, so it is reported.
				AV14Dias = (int)((P00082_A180CAEFechaVencimiento[0] - Gx_date).TotalDays);
				// With a limit of 30, a range expiring in 30 days is reported and one expiring in
				// 31 is not.
				if ( AV14Dias <= AV12caeDiasVenc )
				{
					AV15CAES_Reportado = new SdtCAES_Reportados_CAES_ReportadosItem(context);
					AV15CAES_Reportado.gxTpr_Tipocfe = P00082_A176CAETipoCFE[0];
					AV15CAES_Reportado.gxTpr_Dias = (short)(AV14Dias);
					// Numbers left is the range end minus the last number used; for example, 500
					// minus 120 gives 380. The query drops rows whose last number has reached the
					// end, so this value is at least 1.
					AV15CAES_Reportado.gxTpr_Faltan = P00082_A178CAENroHasta[0]-P00082_A179CAEUltimoNro[0];
					AV16CAES_Reportados.Add(AV15CAES_Reportado, 0);
				}
				pr_default.readNext(0);
			}
			pr_default.close(0);
			/* Using cursor P00083 */
			pr_default.execute(1, new Object[] {AV8EmpresaId});
			// A company with no row, or with a blank thumbprint, adds no certificate item.
			if ( (pr_default.getStatus(1) != 101) && ( StringUtil.StrCmp(StringUtil.Trim( P00083_A175EmpresaCertificadoThumbPrint[0]), "") != 0 ) )
			{
				// If the thumbprint is not in the store, AV14Dias stays 0. That is at or below any
				// non-negative limit, so a certificate that is not found is reported with 0 days.
				AV14Dias = 0;
				// The search uses the personal store of the account running the process, so the
				// same thumbprint may be found under one account and not under another.
				X509Store store = new X509Store( StoreName.My, StoreLocation.CurrentUser );
				store.Open( OpenFlags.ReadOnly );
				// Passing false returns certificates even when they are not valid, so an expired
				// certificate is still found and yields a negative day count.
				X509Certificate2Collection found = store.Certificates.Find( X509FindType.FindByThumbprint, StringUtil.Trim( P00083_A175EmpresaCertificadoThumbPrint[0]), false );
				if ( found.Count > 0 )
				{
					// NotAfter is in local time. Taking its Date drops the time of day, so the
					// count is in whole days, like the range dates.
					AV14Dias = (int)((found[0].NotAfter.Date - Gx_date).TotalDays);
				}
				store.Close();
				if ( AV14Dias <= AV13certificadoDiasVenc )
				{
					AV15CAES_Reportado = new SdtCAES_Reportados_CAES_ReportadosItem(context);
					// Type and numbers left stay at 0, which sets this item apart from the range
					// items.
					AV15CAES_Reportado.gxTpr_Dias = (short)(AV14Dias);
					AV16CAES_Reportados.Add(AV15CAES_Reportado, 0);
				}
			}
			pr_default.close(1);
			// The root element name and namespace passed here decide the XML the caller receives.
			AV9CAES_ReportadosXml = AV16CAES_Reportados.ToXml( "CAES_Reportados", "cfe.facturacionElectronica.com.uy");
			// The count matches the number of items serialized; 0 means nothing is near expiry.
			AV10Reportados = (short)(AV16CAES_Reportados.Count);
			cleanup();
		}

		public void cleanup( )
		{
			exitApplication();
		}

		public override void initialize( )
		{
			AV11ParametroValor = "";
			AV16CAES_Reportados = new GxObjectCollection( context, "CAES_Reportados.CAES_ReportadosItem", "cfe.facturacionElectronica.com.uy", "SdtCAES_Reportados_CAES_ReportadosItem", "GeneXus.Programs");
			P00082_A176CAETipoCFE = new short[1] ;
			P00082_A178CAENroHasta = new long[1] ;
			P00082_A179CAEUltimoNro = new long[1] ;
			P00082_A180CAEFechaVencimiento = new DateTime[] {DateTime.MinValue} ;
			P00083_A175EmpresaCertificadoThumbPrint = new string[] {""} ;
			pr_default = new DataStoreProvider(context, new vrf_caes_firmadigital__default(),
				new Object[][] {
					new Object[] {
					P00082_A176CAETipoCFE, P00082_A178CAENroHasta, P00082_A179CAEUltimoNro, P00082_A180CAEFechaVencimiento
					}
					, new Object[] {
					P00083_A175EmpresaCertificadoThumbPrint
					}
				}
			);
			/* GeneXus formulas. */
			Gx_date = DateTimeUtil.Today( context);
		}

		private short AV10Reportados ;
		private short AV12caeDiasVenc ;
		private short AV13certificadoDiasVenc ;
		private int AV14Dias ;
		private long AV8EmpresaId ;
		private string AV9CAES_ReportadosXml ;
		private string AV11ParametroValor ;
		private DateTime Gx_date ;
		private short[] P00082_A176CAETipoCFE ;
		private long[] P00082_A178CAENroHasta ;
		private long[] P00082_A179CAEUltimoNro ;
		private DateTime[] P00082_A180CAEFechaVencimiento ;
		private string[] P00083_A175EmpresaCertificadoThumbPrint ;
		private IDataStoreProvider pr_default ;
		private GxObjectCollection AV16CAES_Reportados ;
		private SdtCAES_Reportados_CAES_ReportadosItem AV15CAES_Reportado ;
	}

	public class vrf_caes_firmadigital__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			// Both cursors take the same single EmpresaId parameter, so they share one definition
			// array.
			Object[] prmP00082;
			prmP00082 = new Object[] {
			new ParDef("EmpresaId",GXType.Int64,10,0)
			};
			return new Cursor[] {
				 new ForEachCursor(new CursorDef("P00082", "SELECT CAETipoCFE, CAENroHasta, CAEUltimoNro, CAEFechaVencimiento FROM CAE WHERE EmpresaId = :EmpresaId and CAEUltimoNro < CAENroHasta ORDER BY CAETipoCFE, CAENroDesde", prmP00082))
				,new ForEachCursor(new CursorDef("P00083", "SELECT EmpresaCertificadoThumbPrint FROM Empresa WHERE EmpresaId = :EmpresaId", prmP00082))
			};
		}

		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object[] buf )
		{
			// The cursor index selects which buffers to fill: 0 fills the four CAE columns in
			// SELECT order, and 1 fills the thumbprint.
			switch ( cursor )
			{
				case 0 :
					((short[]) buf[0])[0] = rslt.getShort(1);
					((long[]) buf[1])[0] = rslt.getLong(2);
					((long[]) buf[2])[0] = rslt.getLong(3);
					((DateTime[]) buf[3])[0] = rslt.getGXDate(4);
					return;
				case 1 :
					((string[]) buf[0])[0] = rslt.getVarchar(1);
					return;
			}
		}
	}
}
