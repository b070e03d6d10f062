/*
 * End-to-end tests that start the real server through the Bootstrapper on a free local port. A
 * temporary web root holds static files and C# controller sources, and a db root holds a model
 * source. Requests go over HttpClient, and the tests check static serving, 404 answers, rows
 * created through a compiled controller's repository, path and query parameters, login redirects,
 * a 500 with a logged compile error, and the generated table query. Parallel runs are off for the
 * assembly, because the fixture writes Configuration/config.json and the log dump in the shared
 * working folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Dapper;
using Inter.Net.ClrOrm;
using Inter.Net.Configuration;
using Inter.Net.Logging;
using Inter.Net.Resources;
using Inter.Net.Server;
using Inter.Net.Startup;
using Unity;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Inter.Net.Tests
{
    /// <summary>
    /// Starts the server as MainClass does, on a config in the working folder
    /// that points at a temporary web root and db root.
    /// </summary>
    public class ServerFixture
    {
        public readonly string Web;
        public readonly string Db;
        /// <summary>
        /// Built with automatic redirects off, so tests can read a 302 and its Location header
        /// themselves.
        /// </summary>
        public readonly HttpClient Client;

        /// <summary>
        /// Placed in the api folder and compiled by the server for /api. GET lists name+age sorted
        /// by name and comma joined, POST adds a user named by the body, PUT takes name and age
        /// from the path, DELETE takes name from the query, and PATCH echoes a path and a query
        /// parameter.
        /// </summary>
        const string ApiController = @"
using System.Linq;
using Inter.Net.Extensions;
using Inter.Net.Resources;
public class ApiController : IWebEventListener
{
    private readonly ApplicationResources r;
    public ApiController(ApplicationResources r) { this.r = r; }
    public IWebController Controller { get; private set; }
    ICrudRepository<User> Users { get { return r.Repositories.GetRepository<User>(r.DatasourceProvider); } }
    public void Unsubscribe() { }
    public void Subscribe(IWebController c)
    {
        Controller = c;
        c.Get += e => e.WriteOutputString(string.Join("","", Users.Read().OrderBy(u => u.Name).Select(u => u.Name + u.Age)));
        c.Post += e => Users.Create(new User { Name = e.Request.GetRequestContents() });
        c.Put += e => { var u = Users.Read().First(x => x.Name == e.Parameters[0]); u.Age = int.Parse(e.Parameters[1]); Users.Update(u); };
        c.Delete += e => Users.Delete(Users.Read().Where(u => u.Name == e.Parameters[""name""]));
        c.Patch += e => e.WriteOutputString(""patch "" + e.Parameters[0] + "" "" + e.Parameters[""q""]);
    }
}";

        /// <summary>
        /// Its GET handler only sets the authentication outcome. A request with a user query value
        /// counts as authenticated and is sent to /home, and any other is sent to /login.
        /// </summary>
        const string PrivateController = @"
public class PrivateController : IWebEventListener
{
    public IWebController Controller { get; private set; }
    public void Unsubscribe() { }
    public void Subscribe(IWebController c)
    {
        Controller = c;
        c.Get += e =>
        {
            e.Authentication.Authenticated = e.Parameters[""user""] != null;
            e.Authentication.UnauthenticatedRedirect = ""/login"";
            e.Authentication.AuthenticatedRedirect = ""/home"";
        };
    }
}";

        public ServerFixture()
        {
            // A GUID in "N" form gives each run its own folder, so earlier runs leave nothing
            // behind to interfere.
            var root = Path.Combine(Path.GetTempPath(), "internet-" + Guid.NewGuid().ToString("N"));
            Web = Directory.CreateDirectory(Path.Combine(root, "web")).FullName;
            Db = Directory.CreateDirectory(Path.Combine(root, "db")).FullName;
            File.WriteAllText(Path.Combine(Web, "index.html"), "home");
            Write("api/ApiController.cs", ApiController);
            Write("private/PrivateController.cs", PrivateController);
            Write("private/index.html", "secret");
            // Its syntax error makes compiling this controller fail, which drives the 500 test.
            Write("bad/BadController.cs", "public class BadController { int x = ; }");
            // Id comes from Datamodel. Setup below expects the server to write User.sql next to
            // this file.
            File.WriteAllText(Path.Combine(Db, "User.cs"),
                "public class User : Datamodel { [StringLength(20)] public string Name { get; set; } public int Age { get; set; } }");

            // Port 0 lets the operating system pick a free port, which is read and then released
            // for the server's listener.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Directory.CreateDirectory("Configuration");
            File.WriteAllText("Configuration/config.json", new ServerConfiguration
            {
                Port = port,
                Home = "localhost",
                WebRoot = Web,
                DbRoot = Db,
                ConnectionString = "Data Source=" + Path.Combine(Db, "data.db") + "; Version=3;"
            }.stringify());

            Bootstrapper.Initialize();
            var resources = Bootstrapper.ApplicationScope.Resolve<ApplicationResources>();
            // User.sql exists only after initialization; running it creates the Users table before
            // any request arrives.
            resources.DatasourceProvider.Connection.Execute(File.ReadAllText(Path.Combine(Db, "User.sql")));
            // Start returns once the listening thread runs, so the client can be used right away.
            Bootstrapper.ApplicationScope.Resolve<IWebServer>().Start();
            Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false })
            {
                BaseAddress = new Uri("http://localhost:" + port + "/")
            };
        }

        /// <summary>
        /// Creates any missing subfolders under the web root before writing the file.
        /// </summary>
        private void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(Web, path)));
            File.WriteAllText(Path.Combine(Web, path), text);
        }
    }

    /// <summary>
    /// One fixture, and so one server and one database, is shared by every test in this class.
    /// </summary>
    public class ServerTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public ServerTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Only non-GET requests get a body, and the call blocks on the response.
        /// </summary>
        private HttpResponseMessage Send(string method, string path, string body = "")
        {
            var request = new HttpRequestMessage(new HttpMethod(method), path);
            if (method != "GET")
            {
                request.Content = new StringContent(body);
            }
            return server.Client.SendAsync(request).Result;
        }

        /// <summary>
        /// Fails the test unless the status is 200, then returns the response text.
        /// </summary>
        private string Body(string method, string path, string body = "")
        {
            var response = Send(method, path, body);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void ServesFilesAndFolderIndexAndAnswers404()
        {
            // A folder request serves that folder's index.html.
            Assert.Equal("home", Body("GET", "/"));
            Assert.Equal("home", Body("GET", "/index.html"));
            Assert.Equal(HttpStatusCode.NotFound, Send("GET", "/missing.txt").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Send("GET", "/missing/deeper").StatusCode);
        }

        [Fact]
        public void ControllerRepositoryCreatesReadsUpdatesAndDeletesRows()
        {
            // Age starts at 0, so both rows read back with a trailing 0.
            Body("POST", "/api", "ann");
            Body("POST", "/api", "bob");
            Assert.Equal("ann0,bob0", Body("GET", "/api"));
            // Path segments after /api become positional parameters, here name "ann" and age "5".
            Body("PUT", "/api/ann/5");
            Assert.Equal("ann5,bob0", Body("GET", "/api/"));
            Body("DELETE", "/api?name=bob");
            Assert.Equal("ann5", Body("GET", "/api"));
        }

        [Fact]
        public void PatchGetsPathAndQueryParameters()
        {
            // "a" is the first path parameter after /api, and "q" is read from the query string.
            Assert.Equal("patch a b", Body("PATCH", "/api/a?q=b"));
        }

        [Fact]
        public void RedirectsInsteadOfServingTheFile()
        {
            // A redirect is answered instead of private/index.html, chosen by the user query
            // value.
            var anonymous = Send("GET", "/private/");
            Assert.Equal(HttpStatusCode.Redirect, anonymous.StatusCode);
            Assert.Equal("/login", anonymous.Headers.Location.OriginalString);
            var user = Send("GET", "/private/?user=1");
            Assert.Equal(HttpStatusCode.Redirect, user.StatusCode);
            Assert.Equal("/home", user.Headers.Location.OriginalString);
        }

        [Fact]
        public void ControllerThatDoesNotCompileAnswers500AndLogsTheLine()
        {
            Assert.Equal(HttpStatusCode.InternalServerError, Send("GET", "/bad/").StatusCode);
            // The dispatcher logs the method, path and exception to log.txt in the working folder.
            Assert.Matches(@"GET /bad/: System.AggregateException: Line \d+,\d+", File.ReadAllText(ConsoleLoggerWithTextDump.DumpFile));
        }

        [Fact]
        public void ModelsGetTheirTableQueryWrittenOnce()
        {
            var sql = Path.Combine(server.Db, "User.sql");
            // Name maps to text and Age to integer, and Id, a string, is marked primary key.
            Assert.Equal("create table Users (Name text, Age integer, Id text primary key);", File.ReadAllText(sql));
            // The marker shows that a new ModelProvider leaves an existing query file alone while
            // still compiling the model as Models.User.
            File.WriteAllText(sql, "kept");
            var models = new ModelProvider(new DirectoryInfo(server.Db));
            Assert.NotNull(models.GetModelsAssembly().GetType("Models.User"));
            Assert.Equal("kept", File.ReadAllText(sql));
        }
    }
}
