// STAND-IN: not the real manager. A small HTTP server that answers the three form POSTs that
// 006 XmlDataSource sends to the manager's script servlet (ScriptUpload, ScriptList,
// ScriptDownload), so that the Recorder's Export and Import can run here. It keeps the uploaded
// scripts as files, one folder per user, and answers what was uploaded.
//
// Start: mono ManagerStub.exe <port> <folder> <user>:<password> [<user>:<password> ...]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;
using zenroTia.Common.Config;

namespace ManagerStub
{
    internal static class Program
    {
        internal const string ScriptPath = "/final/servlet/com.eg.ScriptFileReceiver";

        private static int Main(string[] args)
        {
            int port;
            if (args.Length < 3 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: ManagerStub.exe <port> <folder> <user>:<password> [<user>:<password> ...]");
                return 1;
            }
            var users = args.Skip(2).Select(a => a.Split(new[] { ':' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : string.Empty);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Manager stand-in listening on http://127.0.0.1:" + port + ScriptPath);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string answer = context.Request.Url.AbsolutePath == ScriptPath ? Answer(args[1], users, ParseForm(body)) : null;
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.ContentType = "text/xml; charset=utf-8";
                byte[] bytes = Encoding.UTF8.GetBytes(answer ?? "<Response>FAILED: Not found</Response>");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        internal static Dictionary<string, string> ParseForm(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0)
                    form[pair.Substring(0, equals)] = HttpUtility.UrlDecode(pair.Substring(equals + 1));
            }
            return form;
        }

        /// <summary>
        /// The XML answer to one request; the folder holds one sub-folder of scripts per user.
        /// </summary>
        internal static string Answer(string folder, Dictionary<string, string> users, Dictionary<string, string> form)
        {
            string user = Crypt.DecryptOld(Field(form, "User")) ?? string.Empty;
            string password;
            if (!users.TryGetValue(user, out password) || password != Crypt.DecryptOld(Field(form, "Pwd")))
                return Message("FAILED: Invalid user name or password.");

            string action = Field(form, "action");
            Console.WriteLine(action + " by " + user + " " + Field(form, "ScriptFileName"));
            string userFolder = Path.Combine(folder, user);
            switch (action)
            {
                case "ScriptUpload":
                    string script = Field(form, "WASScript");
                    if (script.Length == 0)
                        return Message("FAILED: The script is empty.");
                    string file = Path.Combine(userFolder, Path.GetFileName(Field(form, "ScriptFileName") + "." + Field(form, "ScriptFileType")));
                    if (File.Exists(file) && !"True".Equals(Field(form, "OverrideFile"), StringComparison.OrdinalIgnoreCase))
                        return Message("FAILED: The script file already exists.");
                    Directory.CreateDirectory(userFolder);
                    File.WriteAllText(file, script);
                    return Message("SUCCESS");
                case "ScriptList":
                    var names = Directory.Exists(userFolder) ? Directory.GetFiles(userFolder).Select(Path.GetFileName).OrderBy(n => n) : Enumerable.Empty<string>();
                    return new XElement("ScriptList", new XElement("User", new XAttribute("Name", user), names.Select(n => new XElement("Script", n)))).ToString();
                case "ScriptDownload":
                    string target = Path.Combine(folder, Path.GetFileName(Crypt.DecryptOld(Field(form, "TrgtUser")) ?? string.Empty), Path.GetFileName(Field(form, "ScriptFileName")));
                    return File.Exists(target) ? File.ReadAllText(target) : Message("FAILED: The script file does not exist.");
                default:
                    return Message("FAILED: Unknown action '" + action + "'.");
            }
        }

        private static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value : string.Empty;
        }

        private static string Message(string text)
        {
            return new XElement("Response", text).ToString();
        }
    }
}
