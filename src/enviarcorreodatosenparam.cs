/*
 * First reads the company's sender address and fetches two parameters through prcgetempresaparm.
 * It then builds a System.Net.Mail message and sends it synchronously with SmtpClient. Any
 * exception raised while building or sending, such as a malformed address, an unreadable
 * attachment path or a refused connection, is caught and returned through the error flag and
 * message instead of being thrown. The database reads happen before the try block and are not
 * covered by it. Subject, body and the HTML flag are ref parameters, but they come back unchanged.
 */
using System;
using System.Net.Mail;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Procedure;
using GeneXus.Utils;
namespace GeneXus.Programs
{
	/* Sends one mail now through SMTP, from the company's EmpresaCorreo, to the server and port of
	   its parameters SMTP_SERVIDOR and SMTP_PUERTO. A failure comes back as error and message. */
	public class enviarcorreodatosenparam : GXProcedure
	{
		public enviarcorreodatosenparam( IGxContext context )
		{
			this.context = context;
			IsMain = false;
		}

		public void execute( long aP0_EmpresaId ,
		                     string aP1_To ,
		                     string aP2_CC ,
		                     string aP3_BCC ,
		                     string aP4_Adjunto1 ,
		                     string aP5_Adjunto2 ,
		                     string aP6_Adjunto3 ,
		                     ref string aP7_Asunto ,
		                     ref string aP8_Body ,
		                     ref short aP9_Html ,
		                     out bool aP10_Error ,
		                     out string aP11_ErrorMsg )
		{
			this.AV8EmpresaId = aP0_EmpresaId;
			this.AV9To = aP1_To;
			this.AV10CC = aP2_CC;
			this.AV11BCC = aP3_BCC;
			// The three attachment paths go into one array so that a single loop can skip the
			// empty ones.
			this.AV12Adjuntos = new string[] {aP4_Adjunto1, aP5_Adjunto2, aP6_Adjunto3};
			this.AV13Asunto = aP7_Asunto;
			this.AV14Body = aP8_Body;
			this.AV15Html = aP9_Html;
			this.AV16Error = false ;
			this.AV17ErrorMsg = "" ;
			initialize();
			executePrivate();
			aP7_Asunto=this.AV13Asunto;
			aP8_Body=this.AV14Body;
			aP9_Html=this.AV15Html;
			aP10_Error=this.AV16Error;
			aP11_ErrorMsg=this.AV17ErrorMsg;
		}

		void executePrivate( )
		{
			/* Using cursor P000A2 */
			pr_default.execute(0, new Object[] {AV8EmpresaId});
			// When the company has no row, A174EmpresaCorreo keeps the empty value set in
			// initialize. The MailMessage constructor then rejects an empty sender, and that
			// exception lands in the catch.
			if ( (pr_default.getStatus(0) != 101) )
			{
				A174EmpresaCorreo = P000A2_A174EmpresaCorreo[0];
			}
			pr_default.close(0);
			// Both values come back as "" when the parameter is missing. The port text is
			// converted to a number only when the client is built.
			new prcgetempresaparm(context ).execute(  AV8EmpresaId,  "SMTP_SERVIDOR", out  AV18Servidor) ;
			new prcgetempresaparm(context ).execute(  AV8EmpresaId,  "SMTP_PUERTO", out  AV19Puerto) ;
			try
			{
				using MailMessage mail = new MailMessage( StringUtil.Trim( A174EmpresaCorreo), AV9To, AV13Asunto, AV14Body );
				// CC and BCC are added only when they are non-blank after trimming. The untrimmed
				// string goes to Add, which accepts a comma-separated list of addresses.
				if ( StringUtil.StrCmp(StringUtil.Trim( AV10CC), "") != 0 )
				{
					mail.CC.Add( AV10CC);
				}
				if ( StringUtil.StrCmp(StringUtil.Trim( AV11BCC), "") != 0 )
				{
					mail.Bcc.Add( AV11BCC);
				}
				foreach ( string AV20Adjunto in AV12Adjuntos )
				{
					if ( StringUtil.StrCmp(StringUtil.Trim( AV20Adjunto), "") != 0 )
					{
						// Attachment(string) opens the file at that path. A missing file throws
						// here, and the mail is not sent.
						mail.Attachments.Add( new Attachment( StringUtil.Trim( AV20Adjunto)));
					}
				}
				// Only the value 1 selects HTML; any other number sends plain text.
				mail.IsBodyHtml = ( AV15Html == 1 );
				using SmtpClient smtp = new SmtpClient( StringUtil.Trim( AV18Servidor), (int)(NumberUtil.Val( AV19Puerto, ".")) );
				// Send blocks until the server accepts or refuses the message. The using
				// declarations dispose the client and the message, and with it the attachment
				// files, when the try block ends.
				smtp.Send( mail);
			}
			catch ( Exception e )
			{
				// Only the exception's message is kept; its type and stack trace are dropped.
				AV16Error = true;
				AV17ErrorMsg = e.Message;
			}
			cleanup();
		}

		public void cleanup( )
		{
			exitApplication();
		}

		public override void initialize( )
		{
			A174EmpresaCorreo = "";
			AV18Servidor = "";
			AV19Puerto = "";
			P000A2_A174EmpresaCorreo = new string[] {""} ;
			pr_default = new DataStoreProvider(context, new enviarcorreodatosenparam__default(),
				new Object[][] {
					new Object[] {
					P000A2_A174EmpresaCorreo
					}
				}
			);
		}

		private short AV15Html ;
		private long AV8EmpresaId ;
		private bool AV16Error ;
		private string AV9To ;
		private string AV10CC ;
		private string AV11BCC ;
		private string[] AV12Adjuntos ;
		private string AV13Asunto ;
		private string AV14Body ;
		private string AV17ErrorMsg ;
		private string AV18Servidor ;
		private string AV19Puerto ;
		private string A174EmpresaCorreo ;
		private string[] P000A2_A174EmpresaCorreo ;
		private IDataStoreProvider pr_default ;
	}

	public class enviarcorreodatosenparam__default : IDataStoreHelper
	{
		public Cursor[] getCursors( )
		{
			return new Cursor[] {
				new ForEachCursor(new CursorDef("P000A2", "SELECT EmpresaCorreo FROM Empresa WHERE EmpresaId = :EmpresaId", new Object[] {
				new ParDef("EmpresaId",GXType.Int64,10,0)
				}))
			};
		}

		/// <summary>
		/// Reads column 1, EmpresaCorreo, into the buffer bound in initialize.
		/// </summary>
		public void getResults( int cursor ,
		                        IFieldGetter rslt ,
		                        Object[] buf )
		{
			((string[]) buf[0])[0] = rslt.getVarchar(1);
		}
	}
}
