/*
 * Pulls monitoring records from an OData service and writes them out as text rows, one entity set
 * per export method. Each export logs a header line with Logger.Debug, builds a query whose syntax
 * depends on whether apiVersion is below 4, fetches every page through QueryAll, and writes one
 * row per entry with Logger.Data. Fields are joined with separator, and anything missing becomes
 * emptyValue. QueryAll returns nothing until all pages are in, and every caller swallows
 * exceptions, so a failed fetch yields a header with no rows. ExportDesktopGroups fills the
 * desktopGroupSessionSupport cache that ExportMachines reads, so groups must be exported first on
 * the same instance.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using Simple.OData.Client;

namespace Monitoring
{
    /// <summary>
    /// Every method uses the one client and the desktopGroupSessionSupport cache without any
    /// locking. Exports running in parallel on one instance share that cache with no guard.
    /// </summary>
    class MonitorDataExporter
    {
        /// <summary>
        /// Set only by the four-argument constructor. Every request to the service goes through it
        /// inside QueryAll.
        /// </summary>
        ODataClient client;
        /// <summary>
        /// Joins both the header line and each data row. Values are joined without escaping, so a
        /// value that contains this sequence adds extra fields to its row.
        /// </summary>
        string separator = "#~#";
        /// <summary>
        /// Written for any field that is missing, null or empty, so every row keeps its full column
        /// count. It is also the fallback passed to ValueFormatter, and it becomes a dictionary key
        /// wherever an Id is missing.
        /// </summary>
        string emptyValue = "-";

        /// <summary>
        /// Maps a desktop group Id to its SessionSupport value as text. Only ExportDesktopGroups
        /// adds to it and only ExportMachines reads it. Nothing in this class removes or replaces
        /// an entry, so the first value stored for an Id stays for the life of the instance.
        /// </summary>
        private Dictionary<string, string> desktopGroupSessionSupport = new Dictionary<string, string>();

        /// <summary>
        /// Private, so code outside the class can only create an instance through the constructor
        /// that sets client.
        /// </summary>
        private MonitorDataExporter()
        { }

        ///
        /// Constructor to initialize OData client
        ///
        internal MonitorDataExporter(string baseUrl, string userName, string password, string domain)
        {
            // The Uri constructor throws on a malformed baseUrl. Nothing here catches that, so
            // construction fails instead of leaving client unset.
            ODataClientSettings settings = new ODataClientSettings();
            settings.BaseUri = new Uri(baseUrl);
            // The password goes through ValueFormatter.DecodePassword before use, while userName
            // and domain are passed as given. The credential is sent with every request this
            // client makes.
            settings.Credentials = new NetworkCredential(userName, ValueFormatter.DecodePassword(password), domain);
            client = new ODataClient(settings);
        }

        /// <summary>
        /// Fetches every page of an entity set by following the feed's next-page links. It returns
        /// one entry per page, in server order. Any failure that is not handled stops paging and
        /// is passed on to the caller, so a partial list is never returned as if it were whole.
        /// </summary>
        private List<IEnumerable<IDictionary<string, object>>> QueryAll(string entitySet, string query = null)
        {
            // Pages are added here one by one, but the list is returned only after the last page.
            // Callers therefore see nothing until paging ends, and all pages stay in memory
            // together.
            List<IEnumerable<IDictionary<string, object>>> pages = new List<IEnumerable<IDictionary<string, object>>>();
            try
            {
                // One annotations object serves every request in this call. Each FindEntriesAsync
                // call records the feed's next-page link in it, and the code reads that link after
                // each request.
                ODataFeedAnnotations annotations = new ODataFeedAnnotations();
                // The query is appended directly after the set name, so it must start with "?" or
                // be null. A null query leaves just the set name. Example: "Catalogs" + "?$top=1"
                // gives "Catalogs?$top=1".
                string request = entitySet + query;
                Object page = null;
                try
                {
                    // .Result blocks the calling thread until the request finishes and wraps any
                    // failure in an AggregateException. That is why the catch below handles only
                    // that type; any other exception type skips the retry and goes straight out.
                    page = client.FindEntriesAsync(request, annotations).Result;
                }
                catch (AggregateException ex)
                {
                    // Throttling is recognised only by text. The whole exception, inner exceptions
                    // included, is lowered and searched for the aggregate wrapper message and for
                    // "too many requests". Any other failure is rethrown and passed on by the
                    // outer catch, which ends paging.
                    string errmsg = Convert.ToString(ex).ToLower();
                    if (errmsg.Contains("one or more errors occurred"))
                    {
                        if (errmsg.Contains("too many requests"))
                        {
                            // A throttled request is retried exactly once, after a two second
                            // pause. If the retry also fails, the exception goes to the outer
                            // catch and on to the caller.
                            Thread.Sleep(new TimeSpan(0, 0, 2));
                            page = client.FindEntriesAsync(request, annotations).Result;
                        }
                        else
                            throw ex;
                    }
                    else
                        throw ex;
                }
                // A null page is skipped, so the list can hold fewer entries than the number of
                // requests made.
                if (page != null)
                    pages.Add((IEnumerable<IDictionary<string, object>>)page);
                // Read after the first request. When it is null, the loop below never runs and the
                // result has at most one page.
                var nextPageLink = annotations.NextPageLink;
                while (nextPageLink != null)
                {
                    // The next link is a full URL, and the request is rebuilt from the entity set
                    // name onward, dropping the slash before it. Example: a link ending
                    // "/Sessions?$skiptoken=200" gives "Sessions?$skiptoken=200". If "/" +
                    // entitySet does not occur in the link, IndexOf gives -1, the remove count
                    // becomes 0, and the whole link is used unchanged.
                    string nextpagelnkreq = nextPageLink.ToString().Remove(0, nextPageLink.ToString().IndexOf("/" + entitySet) + 1);
                    try
                    {
                        // Each follow-up page gets the same handling as the first request: one
                        // retry after two seconds when throttled, and any other failure ends
                        // paging with an exception.
                        page = client.FindEntriesAsync(nextpagelnkreq, annotations).Result;
                    }
                    catch (AggregateException ex)
                    {
                        string errmsg = Convert.ToString(ex).ToLower();
                        if (errmsg.Contains("one or more errors occurred"))
                        {
                            if (errmsg.Contains("too many requests"))
                            {
                                Thread.Sleep(new TimeSpan(0, 0, 2));
                                page = client.FindEntriesAsync(nextpagelnkreq, annotations).Result;
                            }
                            else
                                throw ex;
                        }
                        else
                            throw ex;
                    }
                    if (page != null)
                        pages.Add((IEnumerable<IDictionary<string, object>>)page);
                    // Paging stops only when a response carries no next link; there is no cap on
                    // the number of pages.
                    nextPageLink = annotations.NextPageLink;
                }
            }
            catch { throw; }
            // Reached only when paging has finished. An empty list means no request returned a
            // page object.
            return pages;
        }

        /* #####################################################################################
         * Get Catalog count to confirm if Site is available.
         * If online, method will return true else return false.
         * ################################################################################## */
        internal bool HasCatalogs()
        {
            try
            {
                // One catalog is enough to show that the site answers and holds data.
                string query = "?$top=1";
                // The answer rests on the first entry that has an Id key. A non-empty Id returns
                // true and an empty Id returns false at once, without looking further. Entries
                // without that key are passed over.
                foreach (var pageresult in QueryAll("Catalogs", query))
                {
                    foreach (var result in pageresult)
                    {
                        if (result != null && result.ContainsKey("Id"))
                        {
                            if (!string.IsNullOrEmpty(Convert.ToString(result["Id"])))
                                return true;
                            else
                                return false;
                        }
                    }
                }
            }
            catch { }
            // Reached when no entry has an Id key, when there are no catalogs, or when any request
            // fails, because the empty catch swallows QueryAll's exception. An unreachable site
            // and a site with no catalogs both give false.
            return false;
        }

        /* ########################################################################
         * This method send DesktopGroups details collected for Site
         * ######################################################################## */
        internal void ExportDesktopGroups()
        {
            try
            {
                // Every export begins with one header line made of "Format:" followed by its
                // column names joined with separator. Here that is "Format:Id#~#ModifiedDate".
                string datatable = "Format:";
                string columns = string.Join(separator, new List<string>()
                                {
                                    "Id", "ModifiedDate"
                                });
                Logger.Debug(datatable + columns, false);

                // SessionSupport is selected but not written to the row; it only feeds the cache
                // read by ExportMachines.
                string query = "?$select=Id, ModifiedDate, SessionSupport";
                foreach (var pageresult in QueryAll("DesktopGroups", query))
                {
                    foreach (var result in pageresult)
                    {
                        if (result != null)
                        {
                            // A missing key, a null value and an empty value all become "-". A
                            // group with no Id is therefore cached and written under the key "-".
                            string ID = result.ContainsKey("Id") && !string.IsNullOrEmpty(Convert.ToString(result["Id"])) ? result["Id"].ToString() : emptyValue;
                            string ModifiedDate = result.ContainsKey("ModifiedDate") && !string.IsNullOrEmpty(Convert.ToString(result["ModifiedDate"])) ? ValueFormatter.FormatDate(result["ModifiedDate"], emptyValue) : emptyValue;
                            string sessionsupport = result.ContainsKey("SessionSupport") && !string.IsNullOrEmpty(Convert.ToString(result["SessionSupport"])) ? result["SessionSupport"].ToString() : emptyValue;

                            // Only the first entry for an Id is cached. A later duplicate is still
                            // written as a row but does not change the cached value.
                            if (!desktopGroupSessionSupport.ContainsKey(ID))
                            {
                                desktopGroupSessionSupport.Add(ID, sessionsupport);
                            }

                            // Two fields in header order. Because the list is List<object>,
                            // string.Join calls ToString on each item.
                            string row = string.Join(separator, new List<object>()
                            {
                                ID,ModifiedDate
                            });
                            Logger.Data(row, false);
                        }
                    }
                }
            }
            catch { }
        }
        /* ########################################################################
         * This method send Session details and include User and CurrentConnection if present
         * ######################################################################## */
        internal void ExportSessions(int days, bool includeCurrentConnection, string apiVersion)
        {
            try
            {
                string datatable = "Format:";
                // Fourteen column names. The row built below must list its values in exactly this
                // order, or the columns shift.
                string columns = string.Join(separator, new List<string>()
                                {
                                    "SessionKey", "ConnectionState", "LogOnDuration", "ExitCode", "FailureDate", "StartDate", "ConnectionStateChangeDate", "MachineId", "CurrentConnectionId", "UserWithDomain", "ModifiedDate", "ClientName", "ClientAddress", "ClientVersion"
                                });
                Logger.Debug(datatable + columns, false);

                // The window starts days-1 whole days before now in UTC. Example: days = 1 keeps
                // today, and days = 7 reaches back six days, covering seven calendar days
                // including today. days = 0 moves the start to tomorrow, which matches nothing
                // already modified.
                DateTime start = DateTime.UtcNow.Subtract(new TimeSpan(days - 1, 0, 0, 0));
                // Only the date part of start is kept and the time is fixed at T00:00:00Z, so the
                // window always opens at a UTC midnight.
                string StartDate = start.ToString("yyyy-MM-dd") + "T00:00:00Z";
                string query = string.Empty;
                // apiVersion is read as one leading character followed by an integer: "v3" gives 3
                // and "v4" gives 4. null, "4" or "v4.0" throw here. The outer catch swallows that,
                // so only the header is logged. Below 4 the date goes into a datetime'...'
                // literal; from 4 on it is a bare literal.
                if (Convert.ToInt32(apiVersion.Substring(1)) < 4)
                {
                    // Sessions with ConnectionState 3 are left out by the filter, and User is
                    // always expanded so the UserWithDomain column can be built.
                    query = "?$filter=ModifiedDate ge datetime'" + StartDate + "' and ConnectionState ne 3 &$expand=User";
                    // CurrentConnection is expanded only on request. Without it the three client
                    // columns stay "-" on every row.
                    if (includeCurrentConnection)
                    {
                        query = "?$filter=ModifiedDate ge datetime'" + StartDate + "' and ConnectionState ne 3 &$expand=User,CurrentConnection";
                    }
                }
                else
                {
                    query = "?$filter=ModifiedDate ge " + StartDate + " and ConnectionState ne 3 &$expand=User";
                    if (includeCurrentConnection)
                    {
                        // From version 4 the expanded connection is cut down to the three client
                        // fields that are read below.
                        query = "?$filter=ModifiedDate ge " + StartDate + " and ConnectionState ne 3 &$expand=User,CurrentConnection($select=ClientName,ClientAddress,ClientVersion)";
                    }
                }

                foreach (var pageresult in QueryAll("Sessions", query))
                {
                    foreach (var result in pageresult)
                    {
                        if (result != null)
                        {
                            // Each scalar field follows one pattern. A present key whose value is
                            // neither null nor empty after Convert.ToString gives that value's
                            // text; anything else gives "-". Date fields go through
                            // ValueFormatter.FormatDate with "-" as its fallback.
                            string sessionKey = result.ContainsKey("SessionKey") && !string.IsNullOrEmpty(Convert.ToString(result["SessionKey"])) ? result["SessionKey"].ToString() : emptyValue;
                            string connectionState = result.ContainsKey("ConnectionState") && !string.IsNullOrEmpty(Convert.ToString(result["ConnectionState"])) ? result["ConnectionState"].ToString() : emptyValue;
                            string LogOnDuration = result.ContainsKey("LogOnDuration") && !string.IsNullOrEmpty(Convert.ToString(result["LogOnDuration"])) ? result["LogOnDuration"].ToString() : emptyValue;
                            string ExitCode = result.ContainsKey("ExitCode") && !string.IsNullOrEmpty(Convert.ToString(result["ExitCode"])) ? result["ExitCode"].ToString() : emptyValue;
                            string FailureDate = result.ContainsKey("FailureDate") && !string.IsNullOrEmpty(Convert.ToString(result["FailureDate"])) ? ValueFormatter.FormatDate(result["FailureDate"], emptyValue) : emptyValue;
                            // Named StartDateValue because StartDate already holds the filter date
                            // built above.
                            string StartDateValue = result.ContainsKey("StartDate") && !string.IsNullOrEmpty(Convert.ToString(result["StartDate"])) ? ValueFormatter.FormatDate(result["StartDate"], emptyValue) : emptyValue;
                            string ConnectionStateChangeDate = result.ContainsKey("ConnectionStateChangeDate") && !string.IsNullOrEmpty(Convert.ToString(result["ConnectionStateChangeDate"])) ? ValueFormatter.FormatDate(result["ConnectionStateChangeDate"], emptyValue) : emptyValue;
                            string MachineId = result.ContainsKey("MachineId") && !string.IsNullOrEmpty(Convert.ToString(result["MachineId"])) ? result["MachineId"].ToString() : emptyValue;
                            string CurrentConnectionId = result.ContainsKey("CurrentConnectionId") && !string.IsNullOrEmpty(Convert.ToString(result["CurrentConnectionId"])) ? result["CurrentConnectionId"].ToString() : emptyValue;
                            string ModifiedDate = result.ContainsKey("ModifiedDate") && !string.IsNullOrEmpty(Convert.ToString(result["ModifiedDate"])) ? ValueFormatter.FormatDate(result["ModifiedDate"], emptyValue) : emptyValue;

                            string UserWithDomain = emptyValue;
                            if (result.ContainsKey("User"))
                            {
                                // A key holding null is guarded below, but a value that is not a
                                // dictionary makes this cast throw. The outer catch then ends the
                                // whole export, and rows already written stay logged.
                                var user = (IDictionary<string, object>)result["User"];
                                if (user != null)
                                {
                                    // These start empty rather than "-", so FormatUserWithDomain
                                    // receives blanks for missing parts and applies emptyValue
                                    // itself.
                                    string UserName = string.Empty;
                                    string Domain = string.Empty;
                                    if (user.ContainsKey("UserName"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(user["UserName"]))) UserName = user["UserName"].ToString();
                                    }
                                    if (user.ContainsKey("Domain"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(user["Domain"]))) Domain = user["Domain"].ToString();
                                    }
                                    UserWithDomain = ValueFormatter.FormatUserWithDomain(UserName, Domain, emptyValue);
                                }
                            }

                            // The client columns stay "-" unless CurrentConnection was expanded
                            // and came back non-null.
                            string clientname = emptyValue;
                            string clientaddress = emptyValue;
                            string clientversion = emptyValue;
                            if (result.ContainsKey("CurrentConnection"))
                            {
                                var currentconn = (IDictionary<string, object>)result["CurrentConnection"];
                                if (currentconn != null)
                                {
                                    if (currentconn.ContainsKey("ClientName"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(currentconn["ClientName"]))) clientname = currentconn["ClientName"].ToString();
                                    }
                                    if (currentconn.ContainsKey("ClientAddress"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(currentconn["ClientAddress"]))) clientaddress = currentconn["ClientAddress"].ToString();
                                    }
                                    if (currentconn.ContainsKey("ClientVersion"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(currentconn["ClientVersion"]))) clientversion = currentconn["ClientVersion"].ToString();
                                    }
                                }
                            }

                            // Fourteen values in header order. Change this list and the header
                            // together.
                            string row = string.Join(separator, new List<string>()
                            {
                                sessionKey,connectionState,LogOnDuration,ExitCode,FailureDate,StartDateValue,ConnectionStateChangeDate,MachineId,CurrentConnectionId,UserWithDomain,ModifiedDate,clientname,clientaddress,clientversion
                            });
                            Logger.Data(row, false);
                        }
                    }
                }
            }
            catch { }
        }

        /* ########################################################################
         * This method returns ClientName,ClientAddress and ClientVersion details per connection
         * ######################################################################## */
        private Dictionary<string, List<string>> GetConnectionClients(string fromDate, string apiVersion)
        {
            // Maps a connection Id to [ClientName, ClientAddress, ClientVersion], each defaulting
            // to "-".
            Dictionary<string, List<string>> clients = new Dictionary<string, List<string>>();
            try
            {
                string query = string.Empty;
                // Version is parsed as in ExportSessions. fromDate goes into a datetime'...'
                // literal below 4 and is used bare from 4 on, so the caller supplies only the date
                // text.
                if (Convert.ToInt32(apiVersion.Substring(1)) < 4)
                {
                    query = "?$select=Id,ClientName,ClientAddress,ClientVersion &$filter=ModifiedDate ge datetime'" + fromDate + "'";
                }
                else
                {
                    query = "?$select=Id,ClientName,ClientAddress,ClientVersion &$filter=ModifiedDate ge " + fromDate;
                }

                // QueryAll returns only after all pages are in, so a paging failure leaves the map
                // empty. An exception while reading entries keeps whatever had been added before
                // it.
                foreach (var pageresult in QueryAll("Connections", query))
                {
                    foreach (var result in pageresult)
                    {
                        if (result != null)
                        {
                            List<string> clientvalues = new List<string>();
                            string ClientName = result.ContainsKey("ClientName") && !string.IsNullOrEmpty(Convert.ToString(result["ClientName"])) ? result["ClientName"].ToString() : emptyValue;
                            string ClientAddress = result.ContainsKey("ClientAddress") && !string.IsNullOrEmpty(Convert.ToString(result["ClientAddress"])) ? result["ClientAddress"].ToString() : emptyValue;
                            string ClientVersion = result.ContainsKey("ClientVersion") && !string.IsNullOrEmpty(Convert.ToString(result["ClientVersion"])) ? result["ClientVersion"].ToString() : emptyValue;
                            clientvalues.AddRange(new string[] { ClientName, ClientAddress, ClientVersion });
                            // Entries with no Id all share the key "-", and only the first of them
                            // is kept.
                            string id = result.ContainsKey("Id") && !string.IsNullOrEmpty(Convert.ToString(result["Id"])) ? result["Id"].ToString() : emptyValue;
                            if (!clients.ContainsKey(id))
                            {
                                clients.Add(id, clientvalues);
                            }
                        }
                    }
                }
            }
            catch { }
            // Never null, but it can be empty or partial as described above.
            return clients;
        }

        /* ########################################################################
         * This method send Machines details collected for Site
         * ######################################################################## */
        internal void ExportMachines()
        {
            try
            {
                string datatable = "Format:";
                string columns = string.Join(separator, new List<string>()
                                {
                                    "MachineId", "IsInMaintenanceMode", "IsPendingUpdate", "CurrentRegistrationState", "RegistrationStateChangeDate", "LastDeregisteredCode", "CurrentPowerState", "CurrentSessionCount", "PoweredOnDate", "PowerStateChangeDate", "FailureDate", "WindowsConnectionSetting", "IsPreparing", "FaultState", "ModifiedDate", "LastDeregisteredDate", "EffectiveLoadIndex", "CPU", "Memory", "Disk", "Network", "SessionCount"
                                });
                Logger.Debug(datatable + columns, false);
                // Expanding CurrentLoadIndex returns each machine's load entry in the same
                // response, where it arrives as a nested dictionary.
                string query = "?$expand=CurrentLoadIndex";
                foreach (var pageresult in QueryAll("Machines", query))
                {
                    foreach (var result in pageresult)
                    {
                        if (result != null)
                        {
                            string ID = result.ContainsKey("Id") && !string.IsNullOrEmpty(Convert.ToString(result["Id"])) ? result["Id"].ToString() : emptyValue;
                            string IsInMaintenanceMode = result.ContainsKey("IsInMaintenanceMode") && !string.IsNullOrEmpty(Convert.ToString(result["IsInMaintenanceMode"])) ? result["IsInMaintenanceMode"].ToString() : emptyValue;
                            string IsPendingUpdate = result.ContainsKey("IsPendingUpdate") && !string.IsNullOrEmpty(Convert.ToString(result["IsPendingUpdate"])) ? result["IsPendingUpdate"].ToString() : emptyValue;
                            string CurrentRegistrationState = result.ContainsKey("CurrentRegistrationState") && !string.IsNullOrEmpty(Convert.ToString(result["CurrentRegistrationState"])) ? result["CurrentRegistrationState"].ToString() : emptyValue;
                            string RegistrationStateChangeDate = result.ContainsKey("RegistrationStateChangeDate") && !string.IsNullOrEmpty(Convert.ToString(result["RegistrationStateChangeDate"])) ? ValueFormatter.FormatDate(result["RegistrationStateChangeDate"], emptyValue) : emptyValue;
                            string LastDeregisteredCode = result.ContainsKey("LastDeregisteredCode") && !string.IsNullOrEmpty(Convert.ToString(result["LastDeregisteredCode"])) ? result["LastDeregisteredCode"].ToString() : emptyValue;
                            string CurrentPowerState = result.ContainsKey("CurrentPowerState") && !string.IsNullOrEmpty(Convert.ToString(result["CurrentPowerState"])) ? result["CurrentPowerState"].ToString() : emptyValue;
                            string CurrentSessionCount = result.ContainsKey("CurrentSessionCount") && !string.IsNullOrEmpty(Convert.ToString(result["CurrentSessionCount"])) ? result["CurrentSessionCount"].ToString() : emptyValue;
                            string PoweredOnDate = result.ContainsKey("PoweredOnDate") && !string.IsNullOrEmpty(Convert.ToString(result["PoweredOnDate"])) ? ValueFormatter.FormatDate(result["PoweredOnDate"], emptyValue) : emptyValue;
                            string PowerStateChangeDate = result.ContainsKey("PowerStateChangeDate") && !string.IsNullOrEmpty(Convert.ToString(result["PowerStateChangeDate"])) ? ValueFormatter.FormatDate(result["PowerStateChangeDate"], emptyValue) : emptyValue;
                            string FailureDate = result.ContainsKey("FailureDate") && !string.IsNullOrEmpty(Convert.ToString(result["FailureDate"])) ? ValueFormatter.FormatDate(result["FailureDate"], emptyValue) : emptyValue;
                            string WindowsConnectionSetting = result.ContainsKey("WindowsConnectionSetting") && !string.IsNullOrEmpty(Convert.ToString(result["WindowsConnectionSetting"])) ? result["WindowsConnectionSetting"].ToString() : emptyValue;
                            string IsPreparing = result.ContainsKey("IsPreparing") && !string.IsNullOrEmpty(Convert.ToString(result["IsPreparing"])) ? result["IsPreparing"].ToString() : emptyValue;
                            string FaultState = result.ContainsKey("FaultState") && !string.IsNullOrEmpty(Convert.ToString(result["FaultState"])) ? result["FaultState"].ToString() : emptyValue;
                            string ModifiedDate = result.ContainsKey("ModifiedDate") && !string.IsNullOrEmpty(Convert.ToString(result["ModifiedDate"])) ? ValueFormatter.FormatDate(result["ModifiedDate"], emptyValue) : emptyValue;
                            string LastDeregisteredDate = result.ContainsKey("LastDeregisteredDate") && !string.IsNullOrEmpty(Convert.ToString(result["LastDeregisteredDate"])) ? ValueFormatter.FormatDate(result["LastDeregisteredDate"], emptyValue) : emptyValue;
                            // The six load columns start as "-". They change only for machines
                            // whose group is cached with session support "2".
                            string EffectiveLoadIndex = emptyValue;
                            string Cpu = emptyValue;
                            string Memory = emptyValue;
                            string Disk = emptyValue;
                            string Network = emptyValue;
                            string SessionCount = emptyValue;
                            string sessionsupplort = emptyValue;
                            // The group id is looked up in the cache filled by
                            // ExportDesktopGroups. If that has not run on this instance, the cache
                            // is empty and every machine keeps "-" load columns. A machine with no
                            // DesktopGroupId looks up "-", which holds the value of the first
                            // group that had no Id, if there was one.
                            string dgid = result.ContainsKey("DesktopGroupId") && !string.IsNullOrEmpty(Convert.ToString(result["DesktopGroupId"])) ? result["DesktopGroupId"].ToString() : emptyValue;
                            if (desktopGroupSessionSupport != null)
                            {
                                if (desktopGroupSessionSupport.ContainsKey(dgid))
                                {
                                    sessionsupplort = desktopGroupSessionSupport[dgid];
                                }
                            }

                            if (sessionsupplort.Equals("2"))    //MultiSession DG
                            {
                                // CurrentSessionCount is text at this point. "-" or any non-number
                                // fails conversion, the empty catch leaves csc at 0, and the zero
                                // branch runs. Example: "-" gives six "0" columns, while "3" goes
                                // on to read the load entry.
                                int csc = 0;
                                try { csc = Convert.ToInt32(CurrentSessionCount); } catch { }
                                // With one or more sessions, load values are copied field by field
                                // from the expanded entry, and each stays "-" when missing or
                                // empty. With none, every load column is set to "0" without
                                // reading CurrentLoadIndex.
                                if (csc > 0)
                                {
                                    if (result.ContainsKey("CurrentLoadIndex"))
                                    {
                                        // As with other nested values, a null here is skipped, but
                                        // a non-dictionary value throws and ends the export.
                                        var current_load = (IDictionary<string, object>)result["CurrentLoadIndex"];
                                        if (current_load != null)
                                        {
                                            if (current_load.ContainsKey("EffectiveLoadIndex"))
                                            {
                                                if (!string.IsNullOrEmpty(Convert.ToString(current_load["EffectiveLoadIndex"]))) EffectiveLoadIndex = current_load["EffectiveLoadIndex"].ToString();
                                            }
                                            if (current_load.ContainsKey("Cpu"))
                                            {
                                                if (!string.IsNullOrEmpty(Convert.ToString(current_load["Cpu"]))) Cpu = current_load["Cpu"].ToString();
                                            }
                                            if (current_load.ContainsKey("Memory"))
                                            {
                                                if (!string.IsNullOrEmpty(Convert.ToString(current_load["Memory"]))) Memory = current_load["Memory"].ToString();
                                            }
                                            if (current_load.ContainsKey("Disk"))
                                            {
                                                if (!string.IsNullOrEmpty(Convert.ToString(current_load["Disk"]))) Disk = current_load["Disk"].ToString();
                                            }
                                            if (current_load.ContainsKey("Network"))
                                            {
                                                if (!string.IsNullOrEmpty(Convert.ToString(current_load["Network"]))) Network = current_load["Network"].ToString();
                                            }
                                            if (current_load.ContainsKey("SessionCount"))
                                            {
                                                if (!string.IsNullOrEmpty(Convert.ToString(current_load["SessionCount"]))) SessionCount = current_load["SessionCount"].ToString();
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A chained assignment that sets all six load columns to "0"
                                    // in one statement.
                                    EffectiveLoadIndex = Cpu = Memory = Disk = Network = SessionCount = "0";
                                }
                            }
                            // Twenty-two values in header order, with the load columns at the end.
                            string row = string.Join(separator, new List<object>()
                            {
                                (ID),(IsInMaintenanceMode),(IsPendingUpdate),(CurrentRegistrationState),(RegistrationStateChangeDate),(LastDeregisteredCode),(CurrentPowerState),(CurrentSessionCount),(PoweredOnDate),(PowerStateChangeDate),(FailureDate),(WindowsConnectionSetting),(IsPreparing),(FaultState),(ModifiedDate),(LastDeregisteredDate),(EffectiveLoadIndex),(Cpu),(Memory),(Disk),(Network),(SessionCount)
                            });
                            Logger.Data(row, false);
                        }
                    }
                }
            }
            catch { }
        }
        /* ########################################################################
         * This method returns details of a LoadIndex entry
         * ######################################################################## */
        private IDictionary<string, object> GetLoadIndex(string loadIndexId)
        {
            try
            {
                // loadIndexId goes into the filter unquoted and unchanged. If the service rejects
                // it as an Id literal, the request fails and the method returns null.
                string query = "?$filter=Id eq " + loadIndexId;
                foreach (var pageresult in QueryAll("LoadIndexes", query))
                {
                    foreach (var result in pageresult)
                    {
                        if (result != null)
                        {
                            if (result.ContainsKey("Id"))
                            {
                                // The server-side filter is checked again on the client by
                                // comparing the Id's text exactly. The first match is returned.
                                string _id = Convert.ToString(result["Id"]);
                                if (_id != null)
                                {
                                    if (_id.Equals(loadIndexId))
                                        return result;
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            // null covers no match, no Id key and any failure alike.
            return null;
        }

        /// <summary>
        /// Gets the highest connection Id by requesting one entry sorted by Id in descending order.
        /// Returns -1 when there are no connections, when that entry has no Id key, or on any
        /// failure. If long.Parse throws on a non-numeric Id, -1 is still returned, because maxId
        /// is assigned only after a successful parse.
        /// </summary>
        internal long GetLastConnectionId()
        {
            long maxId = -1;
            try
            {
                string query = "?$top=1&$orderby=Id desc";
                foreach (var pageresult in QueryAll("Connections", query))
                {
                    foreach (var result in pageresult)
                    {
                        if (result != null)
                        {
                            if (result.ContainsKey("Id"))
                            {
                                maxId = long.Parse(Convert.ToString(result["Id"]));
                                return maxId;
                            }
                        }
                    }
                }
            }
            catch { }
            return maxId;
        }

        /* ########################################################################
         *  This method send Connection details and include LogOnDuration,LogOnMetrics if available.
         * ######################################################################## */
        internal void ExportConnections(long lastConnectionId, bool includeLogOnMetrics, string apiVersion)
        {
            try
            {
                string datatable = "Format:";
                // Forty-five column names. The row at the end of the loop must keep this exact
                // order.
                string columns = string.Join(separator, new List<string>()
                                {
                                    "Id", "ClientName", "ClientAddress", "ClientVersion", "Protocol", "ConnectedViaHostName", "ConnectedViaIPAddress", "LaunchedViaHostName", "LaunchedViaIPAddress", "IsReconnect", "IsSecureIca", "LogOnStartDate", "LogOnEndDate", "VMStartStartDate", "VMStartEndDate", "HdxStartDate", "HdxEndDate", "GpoStartDate", "GpoEndDate", "LogOnScriptsStartDate", "LogOnScriptsEndDate", "ProfileLoadStartDate", "ProfileLoadEndDate", "InteractiveStartDate", "InteractiveEndDate", "BrokeringDate", "EstablishmentDate", "ClientSessionValidateDate", "BrokeringDuration", "AuthenticationDuration", "SessionKey", "ExitCode", "LogOnDuration", "StartDate", "EndDate", "FailureDate", "ConnectionState", "UserId", "UserWithDomain", "MachineId", "SessionType", "IsAnonymous", "SessionIdleTime", "UserInitStartDate", "UserInitEndDate"
                                });
                Logger.Debug(datatable + columns, false);

                string query = string.Empty;
                // Version is parsed as in ExportSessions. Below 4 the path form Session/User is
                // used and includeLogOnMetrics is ignored, so the two UserInit columns stay "-".
                if (Convert.ToInt32(apiVersion.Substring(1)) < 4)
                {
                    // Only connections with an Id above lastConnectionId are fetched. Example: 500
                    // fetches 501 onward, and -1, which GetLastConnectionId returns on failure,
                    // fetches every connection.
                    query = "?$filter=Id gt " + lastConnectionId + "&$expand=Session/User";
                }
                else
                {
                    // HasLogOnMetrics makes an extra request. It runs only when the flag is set,
                    // because && stops at a false flag.
                    bool logonmetrics = includeLogOnMetrics && HasLogOnMetrics();
                    if (includeLogOnMetrics && logonmetrics)
                    {
                        // Each session's LogOnMetrics list is cut to one entry, the one with the
                        // highest Id.
                        query = "?$filter=Id gt " + lastConnectionId + "&$expand=Session($expand=User,LogOnMetrics($top=1;$orderby=Id desc))";
                    }
                    else
                    {
                        query = "?$filter=Id gt " + lastConnectionId + "&$expand=Session($expand=User)";
                    }
                }
                foreach (var pageresult in QueryAll("Connections", query))
                {
                    foreach (var result in pageresult)
                    {
                        if (result != null)
                        {
                            // Connection-level fields come straight from the entry. Session-level
                            // fields are taken from the expanded Session further down.
                            string ID = result.ContainsKey("Id") && !string.IsNullOrEmpty(Convert.ToString(result["Id"])) ? result["Id"].ToString() : emptyValue;
                            string ClientName = result.ContainsKey("ClientName") && !string.IsNullOrEmpty(Convert.ToString(result["ClientName"])) ? result["ClientName"].ToString() : emptyValue;
                            string ClientAddress = result.ContainsKey("ClientAddress") && !string.IsNullOrEmpty(Convert.ToString(result["ClientAddress"])) ? result["ClientAddress"].ToString() : emptyValue;
                            string ClientVersion = result.ContainsKey("ClientVersion") && !string.IsNullOrEmpty(Convert.ToString(result["ClientVersion"])) ? result["ClientVersion"].ToString() : emptyValue;
                            string Protocol = result.ContainsKey("Protocol") && !string.IsNullOrEmpty(Convert.ToString(result["Protocol"])) ? result["Protocol"].ToString() : emptyValue;
                            string ConnectedViaHostName = result.ContainsKey("ConnectedViaHostName") && !string.IsNullOrEmpty(Convert.ToString(result["ConnectedViaHostName"])) ? result["ConnectedViaHostName"].ToString() : emptyValue;
                            string ConnectedViaIPAddress = result.ContainsKey("ConnectedViaIPAddress") && !string.IsNullOrEmpty(Convert.ToString(result["ConnectedViaIPAddress"])) ? result["ConnectedViaIPAddress"].ToString() : emptyValue;
                            string LaunchedViaHostName = result.ContainsKey("LaunchedViaHostName") && !string.IsNullOrEmpty(Convert.ToString(result["LaunchedViaHostName"])) ? result["LaunchedViaHostName"].ToString() : emptyValue;
                            string LaunchedViaIPAddress = result.ContainsKey("LaunchedViaIPAddress") && !string.IsNullOrEmpty(Convert.ToString(result["LaunchedViaIPAddress"])) ? result["LaunchedViaIPAddress"].ToString() : emptyValue;
                            string IsReconnect = result.ContainsKey("IsReconnect") && !string.IsNullOrEmpty(Convert.ToString(result["IsReconnect"])) ? result["IsReconnect"].ToString() : emptyValue;
                            string IsSecureIca = result.ContainsKey("IsSecureIca") && !string.IsNullOrEmpty(Convert.ToString(result["IsSecureIca"])) ? result["IsSecureIca"].ToString() : emptyValue;
                            string LogOnStartDate = result.ContainsKey("LogOnStartDate") && !string.IsNullOrEmpty(Convert.ToString(result["LogOnStartDate"])) ? ValueFormatter.FormatDate(result["LogOnStartDate"], emptyValue) : emptyValue;
                            string LogOnEndDate = result.ContainsKey("LogOnEndDate") && !string.IsNullOrEmpty(Convert.ToString(result["LogOnEndDate"])) ? ValueFormatter.FormatDate(result["LogOnEndDate"], emptyValue) : emptyValue;
                            string VMStartStartDate = result.ContainsKey("VMStartStartDate") && !string.IsNullOrEmpty(Convert.ToString(result["VMStartStartDate"])) ? ValueFormatter.FormatDate(result["VMStartStartDate"], emptyValue) : emptyValue;
                            string VMStartEndDate = result.ContainsKey("VMStartEndDate") && !string.IsNullOrEmpty(Convert.ToString(result["VMStartEndDate"])) ? ValueFormatter.FormatDate(result["VMStartEndDate"], emptyValue) : emptyValue;
                            string HdxStartDate = result.ContainsKey("HdxStartDate") && !string.IsNullOrEmpty(Convert.ToString(result["HdxStartDate"])) ? ValueFormatter.FormatDate(result["HdxStartDate"], emptyValue) : emptyValue;
                            string HdxEndDate = result.ContainsKey("HdxEndDate") && !string.IsNullOrEmpty(Convert.ToString(result["HdxEndDate"])) ? ValueFormatter.FormatDate(result["HdxEndDate"], emptyValue) : emptyValue;
                            string GpoStartDate = result.ContainsKey("GpoStartDate") && !string.IsNullOrEmpty(Convert.ToString(result["GpoStartDate"])) ? ValueFormatter.FormatDate(result["GpoStartDate"], emptyValue) : emptyValue;
                            string GpoEndDate = result.ContainsKey("GpoEndDate") && !string.IsNullOrEmpty(Convert.ToString(result["GpoEndDate"])) ? ValueFormatter.FormatDate(result["GpoEndDate"], emptyValue) : emptyValue;
                            string LogOnScriptsStartDate = result.ContainsKey("LogOnScriptsStartDate") && !string.IsNullOrEmpty(Convert.ToString(result["LogOnScriptsStartDate"])) ? ValueFormatter.FormatDate(result["LogOnScriptsStartDate"], emptyValue) : emptyValue;
                            string LogOnScriptsEndDate = result.ContainsKey("LogOnScriptsEndDate") && !string.IsNullOrEmpty(Convert.ToString(result["LogOnScriptsEndDate"])) ? ValueFormatter.FormatDate(result["LogOnScriptsEndDate"], emptyValue) : emptyValue;
                            string ProfileLoadStartDate = result.ContainsKey("ProfileLoadStartDate") && !string.IsNullOrEmpty(Convert.ToString(result["ProfileLoadStartDate"])) ? ValueFormatter.FormatDate(result["ProfileLoadStartDate"], emptyValue) : emptyValue;
                            string ProfileLoadEndDate = result.ContainsKey("ProfileLoadEndDate") && !string.IsNullOrEmpty(Convert.ToString(result["ProfileLoadEndDate"])) ? ValueFormatter.FormatDate(result["ProfileLoadEndDate"], emptyValue) : emptyValue;
                            string InteractiveStartDate = result.ContainsKey("InteractiveStartDate") && !string.IsNullOrEmpty(Convert.ToString(result["InteractiveStartDate"])) ? ValueFormatter.FormatDate(result["InteractiveStartDate"], emptyValue) : emptyValue;
                            string InteractiveEndDate = result.ContainsKey("InteractiveEndDate") && !string.IsNullOrEmpty(Convert.ToString(result["InteractiveEndDate"])) ? ValueFormatter.FormatDate(result["InteractiveEndDate"], emptyValue) : emptyValue;
                            string BrokeringDate = result.ContainsKey("BrokeringDate") && !string.IsNullOrEmpty(Convert.ToString(result["BrokeringDate"])) ? ValueFormatter.FormatDate(result["BrokeringDate"], emptyValue) : emptyValue;
                            string EstablishmentDate = result.ContainsKey("EstablishmentDate") && !string.IsNullOrEmpty(Convert.ToString(result["EstablishmentDate"])) ? ValueFormatter.FormatDate(result["EstablishmentDate"], emptyValue) : emptyValue;
                            string ClientSessionValidateDate = result.ContainsKey("ClientSessionValidateDate") && !string.IsNullOrEmpty(Convert.ToString(result["ClientSessionValidateDate"])) ? ValueFormatter.FormatDate(result["ClientSessionValidateDate"], emptyValue) : emptyValue;
                            string BrokeringDuration = result.ContainsKey("BrokeringDuration") && !string.IsNullOrEmpty(Convert.ToString(result["BrokeringDuration"])) ? result["BrokeringDuration"].ToString() : emptyValue;
                            string AuthenticationDuration = result.ContainsKey("AuthenticationDuration") && !string.IsNullOrEmpty(Convert.ToString(result["AuthenticationDuration"])) ? result["AuthenticationDuration"].ToString() : emptyValue;
                            string sessionKey = result.ContainsKey("SessionKey") && !string.IsNullOrEmpty(Convert.ToString(result["SessionKey"])) ? result["SessionKey"].ToString() : emptyValue;

                            // Session-level columns start as "-" and are filled only from an
                            // expanded Session that is present and not null.
                            string ExitCode = emptyValue;
                            string LogOnDuration = emptyValue;
                            string StartDate = emptyValue;
                            string EndDate = emptyValue;
                            string FailureDate = emptyValue;
                            string ConnectionState = emptyValue;
                            string UserId = emptyValue;
                            string MachineId = emptyValue;
                            string SessionType = emptyValue;
                            string IsAnonymous = emptyValue;
                            string SessionIdleTime = emptyValue;
                            string UserInitStartDate = emptyValue;
                            string UserInitEndDate = emptyValue;
                            string UserWithDomain = emptyValue;

                            if (result.ContainsKey("Session"))
                            {
                                // A null Session leaves all session columns at "-". A value that
                                // is not a dictionary throws and ends the export after the rows
                                // already written.
                                var session = (IDictionary<string, object>)result["Session"];
                                if (session != null)
                                {
                                    if (session.ContainsKey("ExitCode"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(session["ExitCode"]))) ExitCode = session["ExitCode"].ToString();
                                    }
                                    if (session.ContainsKey("LogOnDuration"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(session["LogOnDuration"]))) LogOnDuration = session["LogOnDuration"].ToString();
                                    }
                                    if (session.ContainsKey("StartDate"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(session["StartDate"]))) StartDate = ValueFormatter.FormatDate(session["StartDate"], emptyValue);
                                    }
                                    if (session.ContainsKey("EndDate"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(session["EndDate"]))) EndDate = ValueFormatter.FormatDate(session["EndDate"], emptyValue);
                                    }
                                    if (session.ContainsKey("FailureDate"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(session["FailureDate"]))) FailureDate = ValueFormatter.FormatDate(session["FailureDate"], emptyValue);
                                    }
                                    if (session.ContainsKey("ConnectionState"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(session["ConnectionState"]))) ConnectionState = session["ConnectionState"].ToString();
                                    }
                                    if (session.ContainsKey("UserId"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(session["UserId"]))) UserId = session["UserId"].ToString();
                                    }
                                    if (session.ContainsKey("MachineId"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(session["MachineId"]))) MachineId = session["MachineId"].ToString();
                                    }
                                    if (session.ContainsKey("SessionType"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(session["SessionType"]))) SessionType = session["SessionType"].ToString();
                                    }
                                    if (session.ContainsKey("IsAnonymous"))
                                    {
                                        if (!string.IsNullOrEmpty(Convert.ToString(session["IsAnonymous"]))) IsAnonymous = session["IsAnonymous"].ToString();
                                    }
                                    if (session.ContainsKey("SessionIdleTime"))
                                    {
                                        // SessionIdleTime goes through FormatDate like the date
                                        // columns and is not printed raw.
                                        if (!string.IsNullOrEmpty(Convert.ToString(session["SessionIdleTime"]))) SessionIdleTime = ValueFormatter.FormatDate(session["SessionIdleTime"], emptyValue);
                                    }
                                    if (session.ContainsKey("User"))
                                    {
                                        var user = (IDictionary<string, object>)session["User"];
                                        if (user != null)
                                        {
                                            string UserName = string.Empty;
                                            string Domain = string.Empty;
                                            if (user.ContainsKey("UserName"))
                                            {
                                                if (!string.IsNullOrEmpty(Convert.ToString(user["UserName"]))) UserName = user["UserName"].ToString();
                                            }
                                            if (user.ContainsKey("Domain"))
                                            {
                                                if (!string.IsNullOrEmpty(Convert.ToString(user["Domain"]))) Domain = user["Domain"].ToString();
                                            }
                                            UserWithDomain = ValueFormatter.FormatUserWithDomain(UserName, Domain, emptyValue);
                                        }
                                    }
                                    if (session.ContainsKey("LogOnMetrics"))
                                    {
                                        // LogOnMetrics is cast to a sequence of dictionaries. It
                                        // is present only when the v4 query expanded it.
                                        var logonmetrics = (IEnumerable<IDictionary<string, object>>)session["LogOnMetrics"];
                                        if (logonmetrics != null)
                                        {
                                            // Each metrics entry overwrites both UserInit values,
                                            // so the last entry in the list wins; the v4 query
                                            // limits the list to one entry. An empty list leaves
                                            // both at "-".
                                            foreach (var metrics in logonmetrics)
                                            {
                                                if (metrics != null)
                                                {
                                                    UserInitStartDate = metrics.ContainsKey("UserInitStartDate") && !string.IsNullOrEmpty(Convert.ToString(metrics["UserInitStartDate"])) ? ValueFormatter.FormatDate(metrics["UserInitStartDate"], emptyValue) : emptyValue;
                                                    UserInitEndDate = metrics.ContainsKey("UserInitEndDate") && !string.IsNullOrEmpty(Convert.ToString(metrics["UserInitEndDate"])) ? ValueFormatter.FormatDate(metrics["UserInitEndDate"], emptyValue) : emptyValue;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Forty-five values in header order. SessionKey here comes from the
                            // connection entry itself, not from the expanded Session.
                            string row = string.Join(separator, new List<string>()
                            {
                                ID,ClientName,ClientAddress,ClientVersion,Protocol,ConnectedViaHostName,ConnectedViaIPAddress,LaunchedViaHostName,LaunchedViaIPAddress,IsReconnect,IsSecureIca,LogOnStartDate,LogOnEndDate,VMStartStartDate,VMStartEndDate,HdxStartDate,HdxEndDate,GpoStartDate,GpoEndDate,LogOnScriptsStartDate,LogOnScriptsEndDate,ProfileLoadStartDate,ProfileLoadEndDate,InteractiveStartDate,InteractiveEndDate,BrokeringDate,EstablishmentDate,ClientSessionValidateDate,BrokeringDuration,AuthenticationDuration,sessionKey,ExitCode,LogOnDuration,StartDate,EndDate,FailureDate,ConnectionState,UserId,UserWithDomain,MachineId,SessionType,IsAnonymous,SessionIdleTime,UserInitStartDate,UserInitEndDate
                            });
                            Logger.Data(row, false);
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Reports whether the LogOnMetrics set can be queried. It returns true as soon as QueryAll
        /// hands back a page object, without looking at the entries in it. It returns false when
        /// there are no pages or when any request fails.
        /// </summary>
        private bool HasLogOnMetrics()
        {
            try
            {
                string query = "?$top=1";
                foreach (var page in QueryAll("LogOnMetrics", query))
                {
                    if (page != null)
                    {
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Maps each user Id, as text, to its whole entry holding Id, UserName and Domain, read
        /// from every page of Users. The first entry for an Id is kept. A paging failure returns an
        /// empty map, since QueryAll hands back nothing until all pages are in.
        /// </summary>
        private Dictionary<string, object> GetUsers()
        {
            Dictionary<string, object> users = new Dictionary<string, object>();
            try
            {
                string query = "?$select=Id,UserName,Domain";
                foreach (var pageresult in QueryAll("Users", query))
                {
                    foreach (var result in pageresult)
                    {
                        if (result != null)
                        {
                            if (result.ContainsKey("Id"))
                            {
                                string userid = Convert.ToString(result["Id"]);
                                if (userid != null)
                                {
                                    if (!users.ContainsKey(userid))
                                    {
                                        users.Add(userid, result);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            return users;
        }
        /* ########################################################################
        *  This method send failed Connection details and include the failure reason if available.
        * ######################################################################## */
        internal void ExportConnectionFailures(long lastConnectionId, string apiVersion)
        {
            try
            {
                string datatable = "Format:";
                // Twenty-one column names. The row at the end of the loop must keep this exact
                // order.
                string columns = string.Join(separator, new List<string>()
                                {
                                    "SessionKey", "ExitCode", "MachineId", "SessionType", "LogOnStartDate", "FailureDate", "ConnectionFailureEnumValue", "Category", "ConnectionId", "ClientName", "ClientAddress", "ClientVersion", "Protocol", "ConnectedViaHostName", "ConnectedViaIPAddress", "LaunchedViaHostName", "LaunchedViaIPAddress", "IsReconnect", "IsSecureIca", "UserId", "UserWithDomain"
                                });
                Logger.Debug(datatable + columns, false);

                string query = string.Empty;
                if (Convert.ToInt32(apiVersion.Substring(1)) < 4)
                {
                    // Uses the same Id cut-off as ExportConnections, further limited to
                    // connections whose session has a FailureDate.
                    query = "?$filter=Id gt " + lastConnectionId + " and Session/FailureDate ne null &$expand=Session/User";
                }
                else
                {
                    // From version 4 the failure entry is expanded together with the session, so
                    // no extra request is made per row.
                    query = "?$filter=Id gt " + lastConnectionId + " and Session/FailureDate ne null &$expand=Session($expand=User,Failure)";

                }
                foreach (var pageresult in QueryAll("Connections", query))
                {
                    foreach (var result in pageresult)
                    {
                        if (result != null)
                        {
                            // Every column starts as "-", so a connection without an expanded
                            // Session still produces a full row of connection fields.
                            string SessionKey = emptyValue;
                            string ExitCode = emptyValue;
                            string UserID = emptyValue;
                            string MachineId = emptyValue;
                            string SessionType = emptyValue;
                            string LogOnStartDate = emptyValue;
                            string FailureDate = emptyValue;
                            string ConnectionFailureEnumValue = emptyValue;
                            string Category = emptyValue;
                            string ConnectionId = emptyValue;
                            string ClientName = emptyValue;
                            string ClientAddress = emptyValue;
                            string ClientVersion = emptyValue;
                            string ConnectedViaHostName = emptyValue;
                            string ConnectedViaIPAddress = emptyValue;
                            string LaunchedViaHostName = emptyValue;
                            string LaunchedViaIPAddress = emptyValue;
                            string IsReconnect = emptyValue;
                            string IsSecureIca = emptyValue;
                            string Protocol = emptyValue;
                            string UserWithDomain = emptyValue;

                            // ConnectionId holds the connection's own Id, while SessionKey and the
                            // other session fields come from the expanded Session below.
                            if (result.ContainsKey("Id"))
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(result["Id"]))) ConnectionId = result["Id"].ToString();
                            }
                            if (result.ContainsKey("LogOnStartDate"))
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(result["LogOnStartDate"]))) LogOnStartDate = ValueFormatter.FormatDate(result["LogOnStartDate"], emptyValue);
                            }
                            if (result.ContainsKey("ClientName"))
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(result["ClientName"]))) ClientName = result["ClientName"].ToString();
                            }
                            if (result.ContainsKey("ClientAddress"))
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(result["ClientAddress"]))) ClientAddress = result["ClientAddress"].ToString();
                            }
                            if (result.ContainsKey("ClientVersion"))
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(result["ClientVersion"]))) ClientVersion = result["ClientVersion"].ToString();
                            }
                            if (result.ContainsKey("ConnectedViaHostName"))
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(result["ConnectedViaHostName"]))) ConnectedViaHostName = result["ConnectedViaHostName"].ToString();
                            }
                            if (result.ContainsKey("ConnectedViaIPAddress"))
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(result["ConnectedViaIPAddress"]))) ConnectedViaIPAddress = result["ConnectedViaIPAddress"].ToString();
                            }
                            if (result.ContainsKey("LaunchedViaHostName"))
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(result["LaunchedViaHostName"]))) LaunchedViaHostName = result["LaunchedViaHostName"].ToString();
                            }
                            if (result.ContainsKey("LaunchedViaIPAddress"))
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(result["LaunchedViaIPAddress"]))) LaunchedViaIPAddress = result["LaunchedViaIPAddress"].ToString();
                            }
                            if (result.ContainsKey("IsReconnect"))
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(result["IsReconnect"]))) IsReconnect = result["IsReconnect"].ToString();
                            }
                            if (result.ContainsKey("IsSecureIca"))
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(result["IsSecureIca"]))) IsSecureIca = result["IsSecureIca"].ToString();
                            }
                            if (result.ContainsKey("Protocol"))
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(result["Protocol"]))) Protocol = result["Protocol"].ToString();
                            }
                            if (result.ContainsKey("Session"))
                            {
                                var session = (IDictionary<string, object>)result["Session"];
                                if (session != null)
                                {
                                    // These session fields are reassigned unconditionally, falling
                                    // back to "-" when missing or empty.
                                    SessionKey = session.ContainsKey("SessionKey") && !string.IsNullOrEmpty(Convert.ToString(session["SessionKey"])) ? session["SessionKey"].ToString() : emptyValue;
                                    ExitCode = session.ContainsKey("ExitCode") && !string.IsNullOrEmpty(Convert.ToString(session["ExitCode"])) ? session["ExitCode"].ToString() : emptyValue;
                                    UserID = session.ContainsKey("UserId") && !string.IsNullOrEmpty(Convert.ToString(session["UserId"])) ? session["UserId"].ToString() : emptyValue;
                                    MachineId = session.ContainsKey("MachineId") && !string.IsNullOrEmpty(Convert.ToString(session["MachineId"])) ? session["MachineId"].ToString() : emptyValue;
                                    SessionType = session.ContainsKey("SessionType") && !string.IsNullOrEmpty(Convert.ToString(session["SessionType"])) ? session["SessionType"].ToString() : emptyValue;
                                    FailureDate = session.ContainsKey("FailureDate") && !string.IsNullOrEmpty(Convert.ToString(session["FailureDate"])) ? ValueFormatter.FormatDate(session["FailureDate"], emptyValue) : emptyValue;

                                    if (session.ContainsKey("User"))
                                    {
                                        var user = (IDictionary<string, object>)session["User"];
                                        if (user != null)
                                        {
                                            string UserName = string.Empty;
                                            string Domain = string.Empty;
                                            if (user.ContainsKey("UserName"))
                                            {
                                                if (!string.IsNullOrEmpty(Convert.ToString(user["UserName"]))) UserName = user["UserName"].ToString();
                                            }
                                            if (user.ContainsKey("Domain"))
                                            {
                                                if (!string.IsNullOrEmpty(Convert.ToString(user["Domain"]))) Domain = user["Domain"].ToString();
                                            }
                                            UserWithDomain = ValueFormatter.FormatUserWithDomain(UserName, Domain, emptyValue);
                                        }
                                    }
                                    // Below version 4 the failure reason is fetched per connection
                                    // with its own request, by SessionKey. If SessionKey is "-",
                                    // the guid literal is invalid. The request fails inside
                                    // QueryAll, which throws to the catch below, so both failure
                                    // columns stay "-".
                                    if (Convert.ToInt32(apiVersion.Substring(1)) < 4)
                                    {
                                        // Keeps a failed lookup for one row from ending the whole
                                        // export. The row is still written with whatever failure
                                        // values were set before the error.
                                        try
                                        {
                                            // SessionKey is placed into a guid literal in a
                                            // separate request to ConnectionFailureLogs, made once
                                            // for each failed connection.
                                            string failureLogQuery = "?$select=ConnectionFailureEnumValue &$filter=SessionKey eq guid'" + SessionKey + "'";
                                            foreach (var pageresult2 in QueryAll("ConnectionFailureLogs", failureLogQuery))
                                            {
                                                foreach (var result2 in pageresult2)
                                                {
                                                    // If several log entries match, each one overwrites
                                                    // both values, so the last entry wins.
                                                    if (result2 != null)
                                                    {
                                                        ConnectionFailureEnumValue = result2.ContainsKey("ConnectionFailureEnumValue") && !string.IsNullOrEmpty(Convert.ToString(result2["ConnectionFailureEnumValue"])) ? result2["ConnectionFailureEnumValue"].ToString() : emptyValue;
                                                        // Below version 4 the category is worked out locally
                                                        // with GetFailureCategory. If the enum value is "-",
                                                        // Convert.ToInt32 throws, the inner catch takes it,
                                                        // and Category keeps its earlier value. Example:
                                                        // enum value 23 gives "1".
                                                        Category = GetFailureCategory(Convert.ToInt32(ConnectionFailureEnumValue)).ToString();
                                                    }
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        // From version 4 both values are read as the service sends
                                        // them, and no local mapping is applied.
                                        if (session.ContainsKey("Failure"))
                                        {
                                            var failure = (IDictionary<string, object>)session["Failure"];
                                            if (failure != null)
                                            {
                                                if (failure.ContainsKey("ConnectionFailureEnumValue"))
                                                {
                                                    if (!string.IsNullOrEmpty(Convert.ToString(failure["ConnectionFailureEnumValue"]))) ConnectionFailureEnumValue = failure["ConnectionFailureEnumValue"].ToString();
                                                }
                                                if (failure.ContainsKey("Category"))
                                                {
                                                    if (!string.IsNullOrEmpty(Convert.ToString(failure["Category"]))) Category = failure["Category"].ToString();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Matches the header order. Category fills the
                            // "Category" column.
                            string row = string.Join(separator, new List<string>()
                            {
                                SessionKey,ExitCode,MachineId,SessionType,LogOnStartDate,FailureDate,ConnectionFailureEnumValue,Category,ConnectionId,ClientName,ClientAddress,ClientVersion,Protocol,ConnectedViaHostName,ConnectedViaIPAddress,LaunchedViaHostName,LaunchedViaIPAddress,IsReconnect,IsSecureIca,UserID,UserWithDomain
                            });
                            // Written even when the failure lookup failed, with "-" in whatever
                            // columns could not be filled.
                            Logger.Data(row, false);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Sorts failure enum values into categories 1 to 5 using fixed case lists. 1 and every
        /// unlisted value, negatives included, give 0. Examples: 4 or 23 give 1, 101 gives 2, 100
        /// gives 3, 11 gives 4, and 15 gives 5.
        /// </summary>
        private int GetFailureCategory(int failureValue)
        {
            int result = 0;
            switch (failureValue)
            {
                // Five values map to category 1; their order within the list does not matter.
                case 4:
                case 6:
                case 8:
                case 23:
                case 7:
                    result = 1;
                    break;
                // Seven values, including 101, map to category 2.
                case 2:
                case 18:
                case 17:
                case 3:
                case 101:
                case 19:
                case 20:
                    result = 2;
                    break;
                // Six values, including 100, map to category 3.
                case 13:
                case 100:
                case 21:
                case 22:
                case 24:
                case 25:
                    result = 3;
                    break;
                // Only 5 and 11 map to category 4.
                case 5:
                case 11:
                    result = 4;
                    break;
                // Five values map to category 5.
                case 9:
                case 10:
                case 14:
                case 16:
                case 15:
                    result = 5;
                    break;
                // case 1 is grouped with default, so it gives 0 just like any value that is not
                // listed.
                case 1:
                default:
                    result = 0;
                    break;
            }

            // Always a value from 0 to 5. It is only ever called from the below-4 branch of
            // ExportConnectionFailures.
            return result;
        }
    }
}
