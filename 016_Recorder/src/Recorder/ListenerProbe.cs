using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Web;
using zenroTia.Common.Utilities;

namespace Recorder
{
    /// <summary>
    /// The HTTP listener on 127.0.0.1 that receives the recorder extension's events and hands each
    /// to EventQueue.AddEventData. Each event is one form-encoded POST with the fields title,
    /// command, name, target, parameter, data, value and encrypted ("true" for a password field,
    /// whose value is in Crypt's Old form).
    /// </summary>
    static class ListenerProbe
    {
        #region "Variables"

        static HttpListener httpListener = null;
        static Thread listenerThread = null;
        static int listenerPort = 0;
        static readonly object syncLock = new object();

        /// <summary>
        /// The extension reads the listener's port from this file in its own folder, so it always
        /// posts to the port the config sets.
        /// </summary>
        const string portFileName = "listener.json";

        #endregion "Variables"

        #region "Public Methods"

        /// <summary>
        /// Starts listening on the port, unless a listener already runs there. Returns false if the
        /// port cannot be opened.
        /// </summary>
        internal static bool StartListener(int port)
        {
            lock (syncLock)
            {
                try
                {
                    if (httpListener != null && httpListener.IsListening && listenerPort == port)
                    {
                        return true;
                    }
                    CloseHttpInstance();

                    HttpListener listener = new HttpListener();
                    listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                    listener.Start();

                    httpListener = listener;
                    listenerPort = port;
                    listenerThread = new Thread(() => ReceiveEvents(listener));
                    listenerThread.IsBackground = true;
                    listenerThread.Start();

                    string extensionDirectory = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Extension");
                    if (Directory.Exists(extensionDirectory))
                    {
                        File.WriteAllText(Path.Combine(extensionDirectory, portFileName), "{\"port\": " + port + "}");
                    }

                    Log.Info("Event Listener Started on port " + port + ".");
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error("StartListener Error: " + ex.Message);
                    Log.Debug(ex);
                }
                return false;
            }
        }

        /// <summary>
        /// Starts the listener if none runs, then waits until the port answers, for up to 30
        /// seconds.
        /// </summary>
        internal static bool WaitUntilSucceeded(int port)
        {
            if (!StartListener(port))
            {
                return false;
            }

            for (int attempt = 0; attempt < 60; attempt++)
            {
                try
                {
                    using (TcpClient client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, port);
                        return true;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(500);
                }
            }

            Log.Error("Event Listener is not reachable on port " + port + ".");
            return false;
        }

        /// <summary>
        /// Stops the listener. Returns true also when none was running.
        /// </summary>
        internal static bool CloseHttpInstance()
        {
            lock (syncLock)
            {
                try
                {
                    if (httpListener != null)
                    {
                        httpListener.Close();
                        httpListener = null;
                        Log.Info("Event Listener Stopped.");
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error("CloseHttpInstance Error: " + ex.Message);
                    Log.Debug(ex);
                }
                return false;
            }
        }

        #endregion "Public Methods"

        #region "Private Methods"

        /// <summary>
        /// Answers requests until the listener is closed. A request that is not a POST is answered
        /// and not queued.
        /// </summary>
        static void ReceiveEvents(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    break;
                }

                try
                {
                    if (context.Request.HttpMethod == "POST")
                    {
                        string body;
                        using (StreamReader reader = new StreamReader(context.Request.InputStream, System.Text.Encoding.UTF8))
                        {
                            body = reader.ReadToEnd();
                        }
                        EventQueue.AddEventData(ParseEventData(body));
                    }
                    context.Response.AddHeader("Access-Control-Allow-Origin", "*");
                    context.Response.StatusCode = 200;
                }
                catch (Exception ex)
                {
                    Log.Error("Event Listener Error: " + ex.Message);
                    Log.Debug(ex);
                    context.Response.StatusCode = 400;
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        static EventData ParseEventData(string body)
        {
            NameValueCollection fields = HttpUtility.ParseQueryString(body, System.Text.Encoding.UTF8);

            EventData eventData = new EventData();
            eventData.TransactionName = fields["title"] ?? string.Empty;
            eventData.Command = fields["command"] ?? string.Empty;
            eventData.Context.Name = fields["name"] ?? string.Empty;
            eventData.Context.Target = fields["target"] ?? string.Empty;
            eventData.Context.Parameter = fields["parameter"] ?? string.Empty;
            eventData.Context.Data = fields["data"] ?? string.Empty;
            eventData.Value = fields["value"] ?? string.Empty;
            eventData.IsEncrypted = "true".Equals(fields["encrypted"], StringComparison.OrdinalIgnoreCase);
            return eventData;
        }

        #endregion "Private Methods"
    }
}
