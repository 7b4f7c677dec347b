using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Http;
using telvoNia;

namespace telvoNiaExample
{
    /// <summary>
    /// Plays the monitored web app under the profiler: one request through the public hooks, the
    /// way the profiler calls them. Arguments: [request path] [incoming eG-GUID header, "" for none].
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string record = Environment.GetEnvironmentVariable("LORVINOR_RECORD");
            if (string.IsNullOrEmpty(record))
            {
                record = Path.Combine(Path.GetTempPath(), "lorviNorCLRMonitor.txt");
                Environment.SetEnvironmentVariable("LORVINOR_RECORD", record);
            }
            File.Delete(record);

            var context = new DefaultHttpContext();
            context.Request.Method = "GET";
            context.Request.Scheme = "http";
            context.Request.Host = new HostString("localhost:5000");
            context.Request.Path = args.Length > 0 ? args[0] : "/shop/orders";
            context.Request.QueryString = new QueryString("?id=7");
            string incoming = args.Length > 1 ? args[1] : Guid.NewGuid() + "#~#1.3";
            if (incoming != "")
                context.Request.Headers["eG-GUID"] = incoming;
            context.Request.Headers["User-Agent"] = "telvoNiaExample";
            context.Connection.RemoteIpAddress = IPAddress.Loopback;

            DotNetCoreProfiler.CMpr(context, 1);

            DotNetCoreProfiler.Efn(0x6000123, 226);
            DotNetCoreProfiler.Eefn(0x6000123, 226);

            var command = new SqlCommand("SELECT * FROM Orders WHERE Id = @id",
                new SqlConnection("Data Source=dbhost;Initial Catalog=Shop"));
            command.Parameters.AddWithValue("@id", 7);
            DotNetCoreProfiler.MDELog(command, 0);
            DotNetCoreProfiler.MDEELog(command, 0);

            var outgoing = new HttpRequestMessage(HttpMethod.Get, "http://localhost:5001/api/stock?id=7");
            DotNetCoreProfiler.Mhsct(outgoing);
            DotNetCoreProfiler.MsHRes(new HttpResponseMessage(HttpStatusCode.NotFound));

            try
            {
                throw new InvalidOperationException("Order 7 not found");
            }
            catch (Exception e)
            {
                DotNetCoreProfiler.Meh(e);
            }

            Console.WriteLine("request:  " + context.Request.Method + " " + context.Request.Path + context.Request.QueryString
                + "  eG-GUID: " + context.Request.Headers["eG-GUID"]);
            Console.WriteLine("response: " + context.Response.StatusCode + "  headers: "
                + string.Join("; ", context.Response.Headers));
            Console.WriteLine("outgoing: " + outgoing.RequestUri + "  eG-GUID: "
                + (outgoing.Headers.Contains("eG-GUID") ? string.Join(",", outgoing.Headers.GetValues("eG-GUID")) : "(none)"));
            Console.WriteLine("profiler record (" + record + "):");
            if (File.Exists(record))
                Console.Write(File.ReadAllText(record));
        }
    }
}
