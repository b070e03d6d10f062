/*
 * Unit tests for pieces the server uses: creating and reading the config file, the configuration
 * provider's web root check and change callback, the runtime C# compiler's error report, and small
 * string, cookie and path helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using Inter.Net.ClrOrm;
using Inter.Net.Configuration;
using Inter.Net.Extensions;
using Inter.Net.Implementations;
using Inter.Net.Interop;
using Inter.Net.Support.Files;
using Xunit;

namespace Inter.Net.Tests
{
    public class PartsTests
    {
        [Fact]
        public void InitConfigWritesWhatDeserializeReadsAndKeepsAnExistingFile()
        {
            // After InitConfig(true), the file holds the development defaults asserted below.
            ServerConfiguration.InitConfig(true);
            var config = ServerConfiguration.Deserialize("Configuration/config.json");
            Assert.Equal(8080, config.Port);
            Assert.Equal("localhost", config.Home);
            Assert.Equal("../../../../web_source_dev/", config.WebRoot);
            Assert.Equal("Data Source=../../../../db_source_dev/data.db; Version=3;", config.ConnectionString);
            // Replacing the file with a partial one lets the next InitConfig() call be checked for
            // keeping an existing file, so Port stays 1.
            File.WriteAllText("Configuration/config.json", "{ \"Port\": 1 }");
            ServerConfiguration.InitConfig();
            Assert.Equal(1, ServerConfiguration.Deserialize("Configuration/config.json").Port);
        }

        [Fact]
        public void SetConfigurationRaisesChangedAndRefusesAMissingWebRoot()
        {
            var provider = new ConfigurationProvider();
            IServerConfiguration changed = null;
            provider.ServerConfigurationChanged = c => changed = c;
            // A web root that does not exist is rejected before the change callback runs, so
            // changed is still null afterwards.
            var missing = new ServerConfiguration { WebRoot = "/no/such/web/root" };
            var error = Assert.Throws<ArgumentException>(() => provider.SetConfiguration(missing));
            Assert.Equal("Web Root directory not found.", error.Message);
            Assert.Null(changed);
            // The temp folder always exists, so this configuration is accepted; the callback gets
            // the same instance, and the provider stores it.
            var config = new ServerConfiguration { WebRoot = Path.GetTempPath() };
            provider.SetConfiguration(config);
            Assert.Same(config, changed);
            Assert.Same(config, provider.Configuration);
        }

        [Fact]
        public void CompilerReportsErrorsWithTheirLine()
        {
            var compiler = new Compiler(new List<string>(), new List<Assembly>(), new List<string> { "System" });
            Assert.NotNull(compiler.GetAssembly("public class Fine { }").GetType("Fine"));
            // The expected line is 3 although the broken statement is on the second line of the
            // given source, so reported lines are offset from the text passed in.
            var error = Assert.Throws<AggregateException>(() => compiler.GetAssembly("public class Broken {\n int x = ; }"));
            Assert.StartsWith("Line 3,", error.Message);
        }

        [Fact]
        public void HelpersThatControllersCall()
        {
            Assert.Equal(new[] { 1, 2 }, new[] { 1, 2 }.stringify().parse<int[]>());
            Assert.Equal("bytes", "bytes".bytify().parse<string>());
            // The first separator splits pairs and the second splits key from value: "a=1&b=2"
            // gives a→1 and b→2.
            var pairs = "a=1&b=2".ToDictionary('&', '=');
            Assert.Equal("2", pairs["b"]);
            // Decoding covers both URL form and HTML entities: '+' becomes a space, %40 becomes
            // '@' and &lt; becomes '<'.
            Assert.Equal("a b@c<", "a+b%40c&lt;".HtmlDecode());
            var cookies = new CookieCollection { new Cookie("a", "1"), new Cookie("b", "2") };
            Assert.Equal(new[] { "a", "b" }, System.Linq.Enumerable.Select(cookies.ToEnumerable(), c => c.Name));
            // PathTrim collapses doubled separators but keeps each one's kind, while ToPath turns
            // every separator into '/'.
            Assert.Equal(@"/a\b/c", @"//a\\b//c".PathTrim());
            Assert.Equal("/a/b/c", @"//a\\b//c".ToPath().ToString());
            // The leading double backslash of a UNC path is kept, while the doubled one inside is
            // collapsed.
            Assert.Equal(@"\\server\share\x", @"\\server\share\\x".PathTrim());
            Assert.True("/".ToPath().DirectoryExists());
            Assert.False(Path.Combine(Path.GetTempPath(), "no-such-folder").ToPath().DirectoryExists());
        }
    }
}
