using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using Microsoft.AspNetCore.Http;
using telvoNia;
using Xunit;

namespace Tests.Profiler
{
    /// <summary>
    /// 007's hooks against the stand-in library (stubs/lorviNorCLRMonitor, built beside the test
    /// assembly), which writes each call to the record file. Needs MONO_IOMAP=all.
    /// </summary>
    public class ProfilerTests
    {
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "ProfilerTests_" + Guid.NewGuid().ToString("N"));
        static readonly string Record = Path.Combine(Dir, "record.txt");

        static ProfilerTests()
        {
            // The agent's INI files, in place before the INIFile singleton first reads them.
            Directory.CreateDirectory(Dir + @"/agent\config");
            File.WriteAllLines(Dir + @"/agent\config\eg_CoreclrServer.ini", new[] {
                "METHOD_STACK_DEPTH=2", "DB_STACK_DEPTH=many", "HELPER_LOG_MAX_FILE_SIZE_MB=2", "HELPER_LOG_LEVEL=warning" });
            File.WriteAllLines(Dir + @"/agent\config\eg_CoreclrBTM.ini", new[] { "[shop_RUMSite]", "x=1" });
            Environment.SetEnvironmentVariable("CORECLR_PROFILER_PATH_64", Dir + @"/bin\NetCoreBTM\x64\profiler.dll");
            Environment.SetEnvironmentVariable("LORVINOR_RECORD", Record);
            // xunit runs a shadow copy of telvoNia.dll: the stand-in must lie beside that copy too.
            const string lib = "liblorviNorCLRMonitor.so";
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, lib),
                Path.Combine(Path.GetDirectoryName(typeof(Imports).Assembly.Location), lib), true);
        }

        static DefaultHttpContext Start(string path, string header, bool withRemoteAddress = true)
        {
            DotNetCoreProfiler.unSetThreadSpec();
            File.Delete(Record);
            var c = new DefaultHttpContext();
            c.Request.Method = "GET";
            c.Request.Scheme = "http";
            c.Request.Host = new HostString("shop:8080");
            c.Request.Path = path;
            if (header != null)
                c.Request.Headers["eG-GUID"] = header;
            if (withRemoteAddress)
                c.Connection.RemoteIpAddress = IPAddress.Loopback;
            DotNetCoreProfiler.CMpr(c, 1);
            return c;
        }

        static string[][] Calls(string name) =>
            (File.Exists(Record) ? File.ReadAllLines(Record) : new string[0]).Select(l => l.Split('\t')).Where(f => f[0] == name).ToArray();

        [Fact]
        public void RequestStartKeepsIncomingHeaderOrMakesNewOneAndSkipsStaticFiles()
        {
            Start("/orders", "g-1#~#1.4");
            var npr = Calls("Npr").Single();
            Assert.Equal(new[] { "/orders", "g-1", "8080", "1.4", "GET" }, new[] { npr[1], npr[5], npr[7], npr[8], npr[11] });

            var c = Start("/orders", null);
            var t = DotNetCoreProfiler.GetThreadSpecific();
            Assert.True(Guid.TryParse(t.reqGUID, out _));
            npr = Calls("Npr").Single();
            Assert.Equal(new[] { t.reqGUID, "1" }, new[] { npr[5], npr[8] });
            Assert.Contains("EGRUM_BTM=" + Uri.EscapeDataString(t.reqGUID + "#~#1||0"), c.Response.Headers["Set-Cookie"].ToString());

            Start("/js/app.js", null);
            Assert.Null(DotNetCoreProfiler.GetThreadSpecific());
            Assert.False(File.Exists(Record));
        }

        [Fact]
        public void RequestWithNoRemoteAddressIsReportedWithTheDefaultHost()
        {
            Start("/orders", "g-5#~#1", withRemoteAddress: false);
            Assert.Equal("::1", Calls("Npr").Single()[2]);
        }

        [Fact]
        public void TaskStartedAndFinishedOnAFreshThreadLeavesNoState()
        {
            ThreadSpecific left = null;
            var worker = new Thread(() =>
            {
                var task = new System.Threading.Tasks.Task(() => { });
                DotNetCoreProfiler.msqAlp(315, task);
                DotNetCoreProfiler.msqAlp(316, task);
                left = DotNetCoreProfiler.GetThreadSpecific();
            });
            worker.Start();
            worker.Join();
            Assert.Null(left);
        }

        [Fact]
        public void OutgoingCallsGetNumberedChildNodesAndResponseStatus()
        {
            Start("/orders", "g-2#~#1.4");
            var first = new HttpRequestMessage(HttpMethod.Get, "http://stock:81/a");
            var second = new HttpRequestMessage(HttpMethod.Post, "http://stock:81/b");
            DotNetCoreProfiler.Mhsct(first);
            DotNetCoreProfiler.Mhsct(second);
            DotNetCoreProfiler.MsHRes(new HttpResponseMessage(HttpStatusCode.NotFound));

            Assert.Equal("g-2#~#1.4.1", first.Headers.GetValues("eG-GUID").Single());
            Assert.Equal("g-2#~#1.4.2", second.Headers.GetValues("eG-GUID").Single());
            Assert.Equal(new[] { "http://stock:81/b", "81", "1.4.2" }, Calls("Necd")[1].Skip(1).Take(3));
            Assert.Equal("404", Calls("TagResHTExit").Single()[1]);
        }

        [Fact]
        public void ThreadStartedByARequestContinuesItsTrace()
        {
            Start("/orders", "g-3#~#1.4");
            var worker = new Thread(() => DotNetCoreProfiler.RunT(1));
            worker.Start();
            worker.Join();
            Assert.Equal(new[] { "1", "g-3", "1.4.A.1" }, Calls("Tpr").Single().Skip(3).Take(3));
        }

        [Fact]
        public void MethodCallsPastTheIniCapAreNotReported()
        {
            Start("/orders", "g-4#~#1");
            for (ulong id = 1; id <= 3; id++)
                DotNetCoreProfiler.Efn(id, 226);
            Assert.Equal(new[] { "1", "2" }, Calls("nef").Select(f => f[1]));
        }

        [Fact]
        public void IniFileReadsTheAgentSettings()
        {
            var ini = INIFile.Instance;
            Assert.Equal(new object[] { 2, 500, 2097152, 5, "WARN", true, false },
                new object[] { ini.MethodStackDepth, ini.DBStackDepth, ini.MaxLogFileSizeBytes, ini.MaxRollingLogFiles, ini.LogLevel, ini.RUMEnabled, ini.DcEnabled });
        }

        [Fact]
        public void DataSourceNameFollowsConnectionStringRules()
        {
            Assert.Equal("", DotNetCoreProfiler.GetDataSourceName(null));
            Assert.Equal("app", DotNetCoreProfiler.GetDataSourceName(@"Data Source=C:\data\app.sqlite"));
            Assert.Equal("shop", DotNetCoreProfiler.GetDataSourceName(@"Data Source = C:\d\shop.db"));
            Assert.Equal(":memory:", DotNetCoreProfiler.GetDataSourceName("Data Source=:memory:"));
            Assert.Equal("orders", DotNetCoreProfiler.GetDataSourceName("Data Source=orders.db"));
            Assert.Equal("orders", DotNetCoreProfiler.GetDataSourceName("DataSource=orders.db3"));
            Assert.Equal("cache", DotNetCoreProfiler.GetDataSourceName("DataSource=cache.sqlite3"));
            Assert.Equal(" ", DotNetCoreProfiler.GetDataSourceName("Server=db1;Database=shop"));
        }

        [Fact]
        public void LoggerRollsFullFilesUpToTheMaximum()
        {
            string dir = Path.Combine(Dir, "logs");
            Directory.CreateDirectory(dir);
            string Read(string suffix) => File.ReadAllText(Path.Combine(dir, "HelperAssemblyLog_1_2" + suffix + ".txt")).Trim();
            var logger = new Logger(dir, 10, 2, 1, 2);
            for (int i = 1; i <= 4; i++)
                logger.WriteMessage("log message " + i);

            Assert.True(logger.ConfigureLogger());
            for (int i = 0; i < 100 && Read("") != "log message 4"; i++)
                Thread.Sleep(100);
            Assert.Equal(new[] { "log message 4", "log message 3", "log message 2" }, new[] { Read(""), Read("_1"), Read("_2") });
            Assert.False(File.Exists(Path.Combine(dir, "HelperAssemblyLog_1_2_3.txt")));
        }

        [Fact]
        public void LoggerKeepsEveryMessageWrittenWhileItDrains()
        {
            string dir = Path.Combine(Dir, "busy");
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "HelperAssemblyLog_3_4.txt");
            var logger = new Logger(dir, int.MaxValue, 0, 3, 4);
            for (int i = 0; i < 20000; i++)
                logger.WriteMessage("first " + i);
            Assert.True(logger.ConfigureLogger());
            var writers = Enumerable.Range(0, 4).Select(w => new Thread(() =>
            {
                for (int i = 0; i < 20000; i++, Thread.Yield())
                    logger.WriteMessage("writer " + w + " " + i);
            })).ToList();
            writers.ForEach(t => t.Start());
            writers.ForEach(t => t.Join());

            string[] lines = new string[0];
            for (int i = 0; i < 300 && lines.Length < 100000; i++, Thread.Sleep(100))
                lines = File.ReadAllLines(file);
            Assert.Equal(100000, lines.Length);
            Assert.Equal(100000, lines.Distinct().Count());
        }
    }
}
