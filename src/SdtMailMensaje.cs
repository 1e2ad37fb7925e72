/*
 * Holds the twelve columns of one mail row and writes them with a single INSERT. Save builds a
 * data store provider over the helper class below, runs its one cursor with the properties in
 * placeholder order, closes the cursor and marks MailMensaje as changed in the Default store's
 * cache. The helper supplies only the statement and its parameter definitions, because nothing is
 * read back. Save picks no id itself, so EmpresaId and MailMensajeId must be set before it is
 * called.
 */
using System;
using GeneXus.Application;
using GeneXus.Data.NTier;
namespace GeneXus.Programs
{
	/* A mail of the MailMensaje queue; Save inserts it as a new row (empty dates as NULL). */
	public class SdtMailMensaje
	{
		public SdtMailMensaje( IGxContext context )
		{
			this.context = context;
		}

		public long gxTpr_Empresaid { get; set; }
		public long gxTpr_Mailmensajeid { get; set; }
		public string gxTpr_Mailmensajefrom { get; set; } = "";
		public string gxTpr_Mailmensajeto { get; set; } = "";
		public string gxTpr_Mailmensajesubject { get; set; } = "";
		public string gxTpr_Mailmensajebodyhtml { get; set; } = "";
		public DateTime gxTpr_Mailmensajefechahoraenvio { get; set; }
		public DateTime gxTpr_Mailmensajefechahorarecepcion { get; set; }
		public string gxTpr_Mailmensajeentradasalida { get; set; } = "";
		public short gxTpr_Mailmensajeprocesado { get; set; }
		public string gxTpr_Mailmensajeuniqueid { get; set; } = "";
		public string gxTpr_Mailmensajeerror { get; set; } = "";

		public void Save( )
		{
			// A new provider is built on every call. The empty inner array matches a cursor that
			// returns no columns.
			pr_default = new DataStoreProvider(context, new SdtMailMensaje__default(), new Object[][] {new Object[] {}});
			/* Using cursor BC00042 */
			pr_default.execute(0, new Object[] {gxTpr_Empresaid, gxTpr_Mailmensajeid, gxTpr_Mailmensajefrom, gxTpr_Mailmensajeto, gxTpr_Mailmensajesubject, gxTpr_Mailmensajebodyhtml, gxTpr_Mailmensajefechahoraenvio, gxTpr_Mailmensajefechahorarecepcion, gxTpr_Mailmensajeentradasalida, gxTpr_Mailmensajeprocesado, gxTpr_Mailmensajeuniqueid, gxTpr_Mailmensajeerror});
			// Values are bound by position, so the array just executed must follow the ParDef
			// order in SdtMailMensaje__default. Reordering either side puts values into the wrong
			// columns. Save does not commit, so the row is kept only when the caller commits the
			// Default store.
			pr_default.close(0);
			// Tells the Default store's cache that MailMensaje has changed, so cached reads of
			// that table are not reused.
			context.GetDataStore("Default").SmartCacheProvider.SetUpdated("MailMensaje") ;
		}

		private IGxContext context ;
		private IDataStoreProvider pr_default ;
	}

	public class SdtMailMensaje__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			// Cursor index 0 is the one Save executes. Each ParDef gives name, type, length and
			// decimals, for example 100 characters for MailMensajeFrom and one for
			// MailMensajeEntradaSalida.
			return new Cursor[] {
				new UpdateCursor(new CursorDef("BC00042", "INSERT INTO MailMensaje(EmpresaId, MailMensajeId, MailMensajeFrom, MailMensajeTo, MailMensajeSubject, MailMensajeBodyHtml, MailMensajeFechaHoraEnvio, MailMensajeFechaHoraRecepcion, MailMensajeEntradaSalida, MailMensajeProcesado, MailMensajeUniqueId, MailMensajeError) VALUES(:EmpresaId, :MailMensajeId, :MailMensajeFrom, :MailMensajeTo, :MailMensajeSubject, :MailMensajeBodyHtml, :MailMensajeFechaHoraEnvio, :MailMensajeFechaHoraRecepcion, :MailMensajeEntradaSalida, :MailMensajeProcesado, :MailMensajeUniqueId, :MailMensajeError)", new Object[] {
				new ParDef("EmpresaId",GXType.Int64,10,0) ,
				new ParDef("MailMensajeId",GXType.Int64,10,0) ,
				new ParDef("MailMensajeFrom",GXType.VarChar,100,0) ,
				new ParDef("MailMensajeTo",GXType.VarChar,256,0) ,
				new ParDef("MailMensajeSubject",GXType.VarChar,256,0) ,
				new ParDef("MailMensajeBodyHtml",GXType.LongVarChar,2097152,0) ,
				new ParDef("MailMensajeFechaHoraEnvio",GXType.DateTime,8,5) ,
				new ParDef("MailMensajeFechaHoraRecepcion",GXType.DateTime,8,5) ,
				new ParDef("MailMensajeEntradaSalida",GXType.Char,1,0) ,
				new ParDef("MailMensajeProcesado",GXType.Int16,1,0) ,
				new ParDef("MailMensajeUniqueId",GXType.VarChar,256,0) ,
				new ParDef("MailMensajeError",GXType.VarChar,256,0)
				}))
			};
		}

		/// <summary>
		/// Left empty because the INSERT returns no rows to copy into buffers.
		/// </summary>
		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object[] buf )
		{
		}
	}
}
