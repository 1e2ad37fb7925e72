/*
 * Integration tests that drive the program and several of its procedures against a local
 * PostgreSQL database named controlesdiarios_test. Before every test the constructor makes sure
 * that database exists, writes test.config with Connection-Default pointing at it, runs schema.sql
 * and adds Empresa 1 and 2. A test seeds rows with Sql, then either calls Run, which goes through
 * the program's Main, or runs one procedure on a context from NewContext, and reads the outcome
 * back with Rows. Parallel runs are turned off because every test shares the one database and
 * config file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using GeneXus.Application;
using GeneXus.Configuration;
using GeneXus.Data;
using GeneXus.Programs;
using GeneXus.Utils;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit creates a new instance for each test, so the constructor below runs before every Fact.
/// </summary>
public class ControlesDiariosTests
{
	const string Db = "Host=localhost;Username=postgres;Password=postgres;Database=";
	static readonly string ConfigFile = Path.GetFullPath("test.config");

	public ControlesDiariosTests()
	{
		// Connects to the postgres database because the test database may not exist yet;
		// PostgreSQL's CREATE DATABASE has no IF NOT EXISTS, hence the pg_database lookup first.
		using (NpgsqlConnection conn = new NpgsqlConnection(Db + "postgres"))
		{
			conn.Open();
			if (new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = 'controlesdiarios_test'", conn).ExecuteScalar() == null)
				new NpgsqlCommand("CREATE DATABASE controlesdiarios_test", conn).ExecuteNonQuery();
		}
		// Rewritten each time because Run_WithUnreachableDatabase_Exits1 replaces it with a
		// connection string to port 1.
		File.WriteAllText(ConfigFile, "<configuration><appSettings><add key=\"Connection-Default\" value=\"" + Db + "controlesdiarios_test\"/></appSettings></configuration>");
		Config.ConfigFileName = ConfigFile;
		Sql(File.ReadAllText("schema.sql"));
		Sql("INSERT INTO Empresa VALUES (1, 2101, 'Acme', 'fe@acme.uy', NULL), (2, 2102, 'Beta', 'fe@beta.uy', NULL)");
	}

	static void Sql(string sql)
	{
		using NpgsqlConnection conn = new NpgsqlConnection(Db + "controlesdiarios_test");
		conn.Open();
		new NpgsqlCommand(sql, conn).ExecuteNonQuery();
	}

	/// <summary>
	/// Joins each row's values with "|"; a NULL prints as empty text, so "2|" in an expectation
	/// means the second column is NULL.
	/// </summary>
	static List<string> Rows(string sql)
	{
		List<string> rows = new List<string>();
		using NpgsqlConnection conn = new NpgsqlConnection(Db + "controlesdiarios_test");
		conn.Open();
		using NpgsqlDataReader r = new NpgsqlCommand(sql, conn).ExecuteReader();
		while (r.Read())
		{
			object[] row = new object[r.FieldCount];
			r.GetValues(row);
			rows.Add(string.Join("|", row));
		}
		return rows;
	}

	static GxContext NewContext()
	{
		GxContext context = new GxContext();
		DataStoreUtil.LoadDataStores(context);
		return context;
	}

	/// <summary>
	/// Returns the program's exit code: 0 is expected after a normal run and 1 when the database
	/// cannot be reached.
	/// </summary>
	static int Run() => acontrolesdiarios.Main(new[] { "\\config:" + ConfigFile });

	/// <summary>
	/// A slot given "" gets no mail; the values go into the SQL text as they are, so they must not
	/// contain a single quote.
	/// </summary>
	static void Recipients(long empresa, string first, string second, string third) =>
		Sql($"INSERT INTO EmpresaParametros VALUES ({empresa}, 'EMAIL_DESTINATARIO_AVISOS', '{first}'), ({empresa}, 'EMAIL_DESTINATARIO_AVISOS_2', '{second}'), ({empresa}, 'EMAIL_DESTINATARIO_AVISOS_3', '{third}')");

	[Fact]
	public void Run_QueuesEachAlertOncePerRecipient()
	{
		// Deleted first so the log check at the end cannot pass on text left by an earlier run.
		File.Delete("AControlesDiarios.log");
		Sql("INSERT INTO Parametros VALUES ('RPT_REDONDEA', '7')");
		Recipients(1, "a@acme.uy", "", "c@acme.uy");
		Sql("INSERT INTO FEFactura VALUES (1, current_date, 10, 'BE', now(), 0, 1, NULL)");
		Assert.Equal(0, Run());
		// Only RPT_REDONDEA was seeded, yet seven rows are expected afterwards with the seeded
		// value kept.
		Assert.Equal(7, Rows("SELECT 1 FROM Parametros").Count);
		Assert.Equal(new[] { "7" }, Rows("SELECT ParametroValor FROM Parametros WHERE ParametroCode = 'RPT_REDONDEA'"));
		Assert.Equal(new[] { "1|25", "2|25" }, Rows("SELECT EmpresaId, EmpresaParametroValor FROM EmpresaParametros WHERE ParametroCode = 'SMTP_PUERTO' ORDER BY 1"));
		List<string> mails = Rows("SELECT MailMensajeId, MailMensajeFrom, MailMensajeTo, MailMensajeEntradaSalida, MailMensajeProcesado, MailMensajeSubject FROM MailMensaje WHERE EmpresaId = 1 ORDER BY 1");
		// Two alerts times the two non-empty recipients, a and c, gives four mails, numbered per
		// alert in recipient order.
		Assert.Equal(4, mails.Count);
		Assert.StartsWith("1|fe@acme.uy|a@acme.uy|S|0|Empresa: Acme. ERROR FACTURA CON FECABID", mails[0]);
		Assert.StartsWith("2|fe@acme.uy|c@acme.uy|S|0|Empresa: Acme. ERROR FACTURA", mails[1]);
		Assert.StartsWith("3|fe@acme.uy|a@acme.uy|S|0|Empresa: Acme. CHEQUEO DE REPORTES", mails[2]);
		Assert.StartsWith("4|fe@acme.uy|c@acme.uy|", mails[3]);
		// Beta has no recipient rows, yet one mail with an empty To is still expected.
		Assert.Equal(new[] { "1|fe@beta.uy|" }, Rows("SELECT MailMensajeId, MailMensajeFrom, MailMensajeTo FROM MailMensaje WHERE EmpresaId = 2"));
		Assert.Contains("AControlesDiarios: fin empresa", File.ReadAllText("AControlesDiarios.log"));
	}

	[Fact]
	public void Run_WithUnreachableDatabase_Exits1()
	{
		File.WriteAllText(ConfigFile, "<configuration><appSettings><add key=\"Connection-Default\" value=\"Host=localhost;Port=1;Username=postgres;Database=x\"/></appSettings></configuration>");
		Assert.Equal(1, Run());
	}

	[Fact]
	public void Run_WithUnicoMail_MergesAlertsIntoOneMail()
	{
		Sql("INSERT INTO Parametros VALUES ('UNICOMAIL', '1')");
		Recipients(1, "a@acme.uy", "", "");
		Sql("INSERT INTO FEFactura VALUES (1, current_date, 10, 'BE', now(), 0, 1, NULL), (1, current_date, 11, 'BE', now(), 0, 1, NULL)");
		Assert.Equal(0, Run());
		// Subject and body are joined by "|", so StartsWith checks the subject and Contains finds
		// both invoice numbers in the body.
		List<string> mails = Rows("SELECT MailMensajeSubject, MailMensajeBodyHtml FROM MailMensaje WHERE EmpresaId = 1");
		Assert.Single(mails);
		Assert.StartsWith("Advertencias o Errores Varios", mails[0]);
		Assert.Contains("10 DGI RECHAZO", mails[0]);
		Assert.Contains("11 DGI RECHAZO", mails[0]);
		Assert.Equal(new[] { "Empresa: Beta. CHEQUEO DE REPORTES DIARIOS DE LOS ULTIMOS 365 DIAS. SOLO INFORMA IRREGULARIDADES" }, Rows("SELECT MailMensajeSubject FROM MailMensaje WHERE EmpresaId = 2"));
	}

	[Fact]
	public void Run_FlagsRejectedInvoices()
	{
		Sql("INSERT INTO Parametros VALUES ('CTRLES DIARIOS.ACTUALIZA COMP.RECHAZADO', '0')");
		Sql("INSERT INTO FEFactura VALUES (1, current_date, 1, 'BE', now(), 0, 1, NULL), (1, current_date - 1, 2, 'BE', now(), 0, 1, NULL), (1, current_date - 1, 3, 'BS', now(), 0, 1, NULL), (2, current_date - 9, 4, 'BS', NULL, 1, 1, NULL), (2, current_date - 9, 5, 'AE', now(), 0, 1, NULL)");
		Assert.Equal(0, Run());
		// Of invoices 1 to 5 the test expects 1, 3 and 4 marked E and 2 and 5 left NULL, with
		// exactly one mail about invoice 1's rejection.
		Assert.Equal(new[] { "1|E", "2|", "3|E", "4|E", "5|" }, Rows("SELECT FECabId, FEFinInterfase FROM FEFactura ORDER BY FECabId"));
		Assert.Single(Rows("SELECT 1 FROM MailMensaje WHERE MailMensajeSubject LIKE '%1 DGI RECHAZO COMPROBANTE.'"));
	}

	[Fact]
	public void Run_WithSincronizarFacturas_ReportsUnsynchronizedInsteadOfRejected()
	{
		Sql("INSERT INTO Parametros VALUES ('SINCRONIZARFACTURAS', '1')");
		Sql("INSERT INTO FEFactura VALUES (1, current_date, 1, 'BE', now(), 0, 1, NULL), (1, current_date, 2, 'AE', now(), 0, 0, NULL), (1, current_date, 3, 'AE', NULL, 0, 0, NULL), (1, current_date, 4, 'AE', now(), 1, 0, NULL)");
		Assert.Equal(0, Run());
		// Of invoices 2 to 4, only invoice 2 has a time in the fifth column and 0 in the sixth;
		// the text must match exactly, double and trailing spaces included.
		Assert.Equal(new[] { "FACTURA CON FECABID =  : 2 NO FUE SINCRONIZADA " }, Rows("SELECT MailMensajeBodyHtml FROM MailMensaje WHERE MailMensajeBodyHtml LIKE 'FACTURA%'"));
	}

	[Fact]
	public void VrfCaes_ReportsRangesAndCertificateWithinTheirDays()
	{
		using X509Certificate2 cert = new CertificateRequest("CN=controlesdiarios", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
			.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTime.Today.AddDays(5).AddHours(12));
		using X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
		store.Open(OpenFlags.ReadWrite);
		// The certificate is in the current user's My store only for this test: finally removes it
		// even when an assertion fails.
		store.Add(cert);
		try
		{
			Sql("INSERT INTO Parametros VALUES ('CAE_DIAS_VENC', '30'), ('CERTIFICADO_DIAS_VENC', '5')");
			Sql($"UPDATE Empresa SET EmpresaCertificadoThumbPrint = '{cert.Thumbprint}' WHERE EmpresaId = 1");
			// Rows read tipo|days|left, with left equal to the fourth column minus the fifth: 1000
			// − 400 = 600 and 100 − 1 = 99; tipo 111, due in 31 days, falls outside the 30-day
			// window.
			Sql("INSERT INTO CAE VALUES (1, 101, 1, 1000, 400, current_date + 30), (1, 111, 1, 1000, 10, current_date + 31), (1, 181, 1, 500, 500, current_date), (2, 101, 1, 100, 1, current_date - 2)");
			// "0|5|0" is the certificate line, five days from expiry; Empresa 2's CAE expired two
			// days ago, so its days are −2.
			Assert.Equal(new[] { "101|30|600", "0|5|0" }, Reported(1));
			Assert.Equal(new[] { "101|-2|99" }, Reported(2));
			// With the window lowered to 4 days the certificate line drops out.
			Sql("UPDATE Parametros SET ParametroValor = '4' WHERE ParametroCode = 'CERTIFICADO_DIAS_VENC'");
			Assert.Equal(new[] { "101|30|600" }, Reported(1));
		}
		finally
		{
			store.Remove(cert);
		}
	}

	/// <summary>
	/// Runs vrf_caes_firmadigital on its own context, parses the returned XML by item name and
	/// namespace, and checks the returned count equals the number of items.
	/// </summary>
	static List<string> Reported(long empresa)
	{
		GxContext context = NewContext();
		new vrf_caes_firmadigital(context).execute(empresa, out string xml, out short count);
		GxObjectCollection items = new GxObjectCollection(context, "CAES_Reportados.CAES_ReportadosItem", "cfe.facturacionElectronica.com.uy", "SdtCAES_Reportados_CAES_ReportadosItem", "GeneXus.Programs");
		items.FromXml(xml, "");
		List<string> rows = new List<string>();
		for (int i = 1; i <= items.Count; i++)
		{
			SdtCAES_Reportados_CAES_ReportadosItem item = (SdtCAES_Reportados_CAES_ReportadosItem)items.Item(i);
			rows.Add(item.gxTpr_Tipocfe + "|" + item.gxTpr_Dias + "|" + item.gxTpr_Faltan);
		}
		Assert.Equal(rows.Count, count);
		context.CloseConnections();
		return rows;
	}

	[Fact]
	public void Chequeo365_ListsDaysWithInvoicesAndNoAcceptedReport()
	{
		Sql("INSERT INTO FEFactura VALUES (1, current_date, 1, 'AE', now(), 0, 1, NULL), (1, current_date - 1, 2, 'AE', now(), 0, 1, NULL), (1, current_date - 1, 3, 'AE', now(), 0, 1, NULL), (1, current_date - 2, 4, 'AE', now(), 0, 1, NULL), (1, current_date - 365, 5, 'AE', now(), 0, 1, NULL), (1, current_date - 366, 6, 'AE', now(), 0, 1, NULL)");
		Sql("INSERT INTO Resumen VALUES (1, current_date - 2, 1, 'AS'), (1, current_date - 1, 1, 'BE')");
		GxContext context = NewContext();
		long empresa = 1;
		new chequeoreportes365dias(context).execute(ref empresa, out string text);
		context.CloseConnections();
		string line = " SIN REPORTE DIARIO ACEPTADO" + Environment.NewLine;
		// Only day −365 and yesterday are expected, oldest first and once each; today and day −366
		// are left out, and yesterday's 'BE' summary does not count.
		Assert.Equal(DateTime.Today.AddDays(-365).ToString("dd/MM/yyyy") + line + DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy") + line, text);

		Sql("INSERT INTO Parametros VALUES ('SOLO CONTROLA CAES', '1')");
		Assert.Equal(0, Run());
		Assert.Equal(new[] { "" }, Rows("SELECT MailMensajeBodyHtml FROM MailMensaje WHERE EmpresaId = 1"));
	}

	/* A loopback SMTP server that keeps the envelope and text of each mail it takes. */
	static List<string> SmtpServer(out int port)
	{
		// Port 0 lets the system pick a free port, which is read back after Start.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		List<string> mails = new List<string>();
		// A background thread, so it cannot keep the test process alive; it serves one client at a
		// time until the process ends.
		new Thread(() =>
		{
			while (true)
			{
				using TcpClient client = listener.AcceptTcpClient();
				StreamReader reader = new StreamReader(client.GetStream());
				StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
				writer.WriteLine("220 test");
				string mail = "", line;
				// Every command line goes into the stored text, so it starts with the MAIL FROM
				// and RCPT TO lines the tests look for; each command gets 250.
				while ((line = reader.ReadLine()) != null && !line.StartsWith("QUIT"))
				{
					mail += line + "\n";
					if (line == "DATA")
					{
						writer.WriteLine("354 go");
						while ((line = reader.ReadLine()) != ".") mail += line + "\n";
						lock (mails) mails.Add(mail);
					}
					writer.WriteLine("250 ok");
				}
				writer.WriteLine("221 bye");
			}
		}) { IsBackground = true }.Start();
		return mails;
	}

	[Fact]
	public void Run_SendsBacklogAlertBySmtpToEachRecipient()
	{
		List<string> mails = SmtpServer(out int port);
		Sql("INSERT INTO Parametros VALUES ('MAILS SIN PROCESAR. INFORMA DESDE', '-1')");
		Recipients(1, "a@acme.uy", "", "c@acme.uy");
		Sql($"INSERT INTO EmpresaParametros VALUES (1, 'SMTP_SERVIDOR', '127.0.0.1'), (1, 'SMTP_PUERTO', '{port}')");
		Assert.Equal(0, Run());
		Assert.Equal(2, mails.Count);
		Assert.Contains("MAIL FROM:<fe@acme.uy>\nRCPT TO:<a@acme.uy>\n", mails[0]);
		Assert.Contains("RCPT TO:<c@acme.uy>\n", mails[1]);
		Assert.Contains("Bandeja de Salida con mas de -1 sin enviar", mails[1]);
	}

	[Fact]
	public void SendError_IsReturnedAndTheRunStillEnds()
	{
		// Binds a free port and releases it so that nothing listens there when mail is sent.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		Sql("INSERT INTO Parametros VALUES ('MAILS SIN PROCESAR. INFORMA DESDE', '-1')");
		Recipients(1, "a@acme.uy", "", "");
		Sql($"INSERT INTO EmpresaParametros VALUES (1, 'SMTP_SERVIDOR', '127.0.0.1'), (1, 'SMTP_PUERTO', '{port}')");
		// The failed send must not change the exit code; the direct call below shows the error
		// instead.
		Assert.Equal(0, Run());
		GxContext context = NewContext();
		string subject = "s", body = "b";
		short html = 1;
		new enviarcorreodatosenparam(context).execute(1, "a@acme.uy", "", "", "", "", "", ref subject, ref body, ref html, out bool error, out string message);
		context.CloseConnections();
		Assert.True(error);
		Assert.NotEqual("", message);
	}

	[Fact]
	public void Run_PutsProcessedUnsentMailsBackInTheQueue()
	{
		Sql("INSERT INTO MailMensaje (EmpresaId, MailMensajeId, MailMensajeEntradaSalida, MailMensajeProcesado, MailMensajeFechaHoraEnvio) VALUES (1, 101, 'S', 1, NULL), (1, 102, 'S', 1, now()), (1, 103, 'E', 1, NULL), (2, 104, 'S', 1, NULL)");
		Assert.Equal(0, Run());
		// A NULL From keeps only the seeded rows, since mails the run queues carry a From; 101 and
		// 104, outgoing and unsent, are expected back at 0.
		Assert.Equal(new[] { "101|0", "102|1", "103|1", "104|0" }, Rows("SELECT MailMensajeId, MailMensajeProcesado FROM MailMensaje WHERE MailMensajeFrom IS NULL ORDER BY 1"));
	}

	[Fact]
	public void ExecuteSubmit_ReturnsAtOnceAndRunsInTheBackground()
	{
		GxContext context = NewContext();
		new acontrolesdiarios(context).executeSubmit();
		Assert.Empty(Rows("SELECT 1 FROM MailMensaje"));
		// Polls every 100 ms for up to about 10 seconds until Empresa 2's mail appears, then
		// expects two mails in all.
		for (int i = 0; i < 100 && Rows("SELECT 1 FROM MailMensaje WHERE EmpresaId = 2").Count == 0; i++) Thread.Sleep(100);
		Assert.Equal(2, Rows("SELECT 1 FROM MailMensaje").Count);
	}

	[Fact]
	public void Execute_OnTheCallersContext_LeavesItsConnectionOpen()
	{
		GxContext context = NewContext();
		NpgsqlConnection connection = context.GetDataStore("Default").Connection;
		new acontrolesdiarios(context).execute();
		// The same connection object must still be open afterwards; the test closes it itself.
		Assert.Equal(System.Data.ConnectionState.Open, connection.State);
		Assert.Same(connection, context.GetDataStore("Default").Connection);
		context.CloseConnections();
	}
}
