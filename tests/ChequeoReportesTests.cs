/*
 * Runs chequeoreportes365dias against a new SQLite database that each test builds from schema.sql
 * in a new temporary working directory. The first test checks that execute, executeUdp and
 * Program.Main all yield the same control text for one set of status rows. Other tests cover an id
 * with no rows, the HTTP GET to MainConsultarReportes.aspx built from the BASEURL and HOST
 * parameters, a submitted run and a context supplied by the caller. Listen plays the web
 * application with a TCP listener that answers a single request.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using GeneXus.Application;
using GeneXus.Data.NTier;
using GeneXus.Programs;
using Microsoft.Data.Sqlite;
using Xunit;

public class ChequeoReportesTests
{
	const string NotGenerated = " tiene estado NO GENERADO AUN ????" ;

	static string Day( int back )
	{
		return DateTime.Today.AddDays(-back).ToString("yyyy-MM-dd");
	}

	static string Entry( int back ,
								string text )
	{
		// Builds one expected line: the date that many days back as dd/MM/yy in the invariant
		// culture, then the state text, then \n and \r in that order.
		return "Resumen Fecha: " + DateTime.Today.AddDays(-back).ToString("dd/MM/yy", CultureInfo.InvariantCulture) + text + "\n\r";
	}

	// A new database in a new working directory, where datastores.config finds it.
	static void MakeDatabase( string rows )
	{
		string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql"));
		// Moving the working directory is what points the relative file name in datastores.config
		// at this database. xUnit runs the tests of one class one after another, so the moves do
		// not overlap.
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		// With pooling off, disposing the connection releases the file before the procedure opens
		// it.
		using ( SqliteConnection connection = new SqliteConnection("Data Source=reportes.db;Pooling=False") )
		{
			connection.Open();
			SqliteCommand command = connection.CreateCommand();
			// Schema and rows go in as one batch of statements. An empty rows string creates only
			// the tables.
			command.CommandText = schema + rows;
			command.ExecuteNonQuery();
		}
	}

	// Listens on 127.0.0.1, answers one request and gives its request line.
	static Task<string> Listen( out int port )
	{
		// Port 0 lets the system pick a free port, which the HOST parameter then names.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		return Task.Run(() =>
		{
			using ( TcpClient client = listener.AcceptTcpClient() )
			{
				// Stopping right after the first accept means a later connection is refused rather
				// than answered.
				listener.Stop();
				NetworkStream stream = client.GetStream();
				string line = new StreamReader(stream).ReadLine();
				// An empty body and Connection: close let the client's send finish at once.
				stream.Write("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"u8);
				return line;
			}
		});
	}

	static string Run( long id )
	{
		string text ;
		new chequeoreportes365dias().execute(ref id, out text);
		return text;
	}

	[Fact]
	public void ReportControlListsEachDayByItsLatestState( )
	{
		// Day 1 has two rows, and the one with 2 in the third column (BR) decides its line over
		// PE. Day 3 has a row only for company 7 and day 4 a NULL state, so both read as not
		// generated. No line is expected for days 7 to 10.
		MakeDatabase($@"INSERT INTO Empresa VALUES (42, '{Day(9)}'), (7, '{Day(30)}');
			INSERT INTO ResumenPendienteHistorico VALUES (42, '{Day(1)}', 2, 'BR'), (42, '{Day(1)}', 1, 'PE'),
			(42, '{Day(2)}', 1, 'ER'), (7, '{Day(3)}', 1, 'ER'), (42, '{Day(4)}', 1, NULL), (42, '{Day(5)}', 1, 'FC'),
			(42, '{Day(6)}', 1, 'PE'), (42, '{Day(7)}', 1, 'AR'), (42, '{Day(8)}', 2, 'DR'), (42, '{Day(8)}', 1, 'PE'),
			(42, '{Day(9)}', 1, 'ZZ'), (42, '{Day(10)}', 1, 'BR');");
		string expected = "CONTROL DE REPORTES" + Entry(1, " tiene estado Rechazado ...") + Entry(2, " tiene estado GESTIONADO ****")
			+ Entry(3, NotGenerated) + Entry(4, NotGenerated) + Entry(5, " FALLO CONSULTA ") + Entry(6, " esta generado pero pendiente de envio");
		Assert.Equal(expected, Run(42));
		long id = 42;
		Assert.Equal(expected, new chequeoreportes365dias().executeUdp(ref id));
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Program.Main(new string[] {"42"});
		Console.SetOut(console);
		// WriteLine in Main adds the newline after the returned text.
		Assert.Equal(expected + Environment.NewLine, output.ToString());
	}

	[Fact]
	public void UnknownCompanyListsEveryDayAsNotGenerated( )
	{
		MakeDatabase("");
		string text = Run(5);
		// The first line is for yesterday, not today.
		Assert.StartsWith("CONTROL DE REPORTES" + Entry(1, NotGenerated), text);
		Assert.EndsWith(Entry(364, NotGenerated) + Entry(365, NotGenerated), text);
		// Splitting on the prefix gives one more piece than it has occurrences, so this counts 365
		// lines.
		Assert.Equal(365, text.Split("Resumen Fecha: ").Length - 1);
	}

	[Fact]
	public async Task ReportQueryReachesTheWebApplicationAndTheCheckRunsWithoutIt( )
	{
		int port ;
		Task<string> request = Listen(out port);
		MakeDatabase($"INSERT INTO Parametro VALUES ('BASEURL', '/app/'), ('HOST', '127.0.0.1:{port}');");
		string text = Run(42);
		Assert.Equal("GET /app/MainConsultarReportes.aspx?42 HTTP/1.1", await request.WaitAsync(TimeSpan.FromSeconds(10)));
		// The listener has already stopped, so this run's request finds no server. Its text must
		// still equal the first run's.
		Assert.Equal(text, Run(42));
	}

	[Fact]
	public async Task SubmittedRunReachesTheWebApplication( )
	{
		int port ;
		Task<string> request = Listen(out port);
		MakeDatabase($"INSERT INTO Parametro VALUES ('BASEURL', '/'), ('HOST', '127.0.0.1:{port}');");
		long id = 8;
		string text ;
		new chequeoreportes365dias().executeSubmit(ref id, out text);
		// The submitted form leaves the out value null. Only the request shows that it ran.
		Assert.Null(text);
		Assert.Equal("GET /MainConsultarReportes.aspx?8 HTTP/1.1", await request.WaitAsync(TimeSpan.FromSeconds(10)));
	}

	[Fact]
	public void CallWithTheCallersContextLeavesItsConnectionOpen( )
	{
		MakeDatabase($"INSERT INTO Empresa VALUES (42, '{Day(1)}');");
		IGxContext context = new GxContext();
		DataStoreUtil.LoadDataStores(context);
		long id = 42;
		string text ;
		new chequeoreportes365dias(context).execute(ref id, out text);
		Assert.Equal("CONTROL DE REPORTES" + Entry(1, NotGenerated), text);
		// Since the context came from the caller, the run must not close that context's
		// connection.
		Assert.Equal(ConnectionState.Open, context.GetDataStore("Default").Connection.State);
	}
}
