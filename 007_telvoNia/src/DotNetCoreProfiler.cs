/*
 * Static hooks that gather per-request tracing data from an ASP.NET Core app and hand it to native
 * functions on Imports. CMpr opens or resumes a request's ThreadSpecific state, keeping it both in
 * the thread-static thObj and under the "StartTrac" call-context key, and GetThreadSpecific reads
 * it back in that order; hooks that call it skip their work when it returns null. Entry and exit
 * hooks share per-request counters that cap how many function and database calls get native
 * records. Outgoing HTTP hooks stamp requests with the request GUID and a dotted node number, and
 * thread and task hooks name child nodes from the parent's state. Tracing state is dropped through
 * unSetThreadSpec, which CMpr calls when the native reply signals the end, and which Meh, msqAlp's
 * finish branch and RunT also call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Reflection;
using System.Globalization;
namespace telvoNia{
    /// <summary>
    /// Every member is static; per-request data lives in ThreadSpecific objects, so nothing about a
    /// request is kept on instances of this class.
    /// </summary>
    [Serializable, System.Security.SecuritySafeCritical]
    public class DotNetCoreProfiler : Imports
    {
        /// <summary>
        /// MDELog treats sqlobj as a DbConnection only when its flag equals this value; any other
        /// flag makes it cast sqlobj to DbCommand.
        /// </summary>
        private static int DbConnectionFlag = 108;
        /// <summary>
        /// Each thread sees its own value, so a continuation resuming on another thread finds it
        /// null; GetThreadSpecific then falls back to the copy that CMpr and msqAlp store under the
        /// "StartTrac" call-context key.
        /// </summary>
        [ThreadStatic]
        private static ThreadSpecific thObj = null;

        /// <summary>
        /// Returns the thread-static state first and the logically stored "StartTrac" entry second;
        /// a null result means no request is being traced on this path.
        /// </summary>
        internal static ThreadSpecific GetThreadSpecific()
        {
            
            if (thObj != null)
            {
                return thObj;
            }
            
            // Only reached when this thread has no thObj. The stored object is returned by
            // reference, so counters updated through it are shared with every other reader of the
            // same entry.
            object callContextState = CallContexts.LogicalGetData("StartTrac");
            
            
            if (callContextState != null)
            {
                return ((ThreadSpecific)callContextState);
            }
            return null;
        
        }

        /// <summary>
        /// Clears the request state only when this thread holds it in thObj; a thread that sees the
        /// state only through the call context leaves it in place. When stdc or stdc1 created the
        /// data-collection map for this request, the map is deleted first, so CollectStats can no
        /// longer read from it.
        /// </summary>
        internal static void unSetThreadSpec()
        {
            if (thObj != null)
            {
                if (thObj.Dcinitialize)
                {
                    dcmap.delete();
                }

                CallContexts.SetData("StartTrac",null);
                thObj = null;
            }
        }

        

        /// <summary>
        /// Counts a call against a cap. While cur is below max, the entry is reported natively and
        /// cur grows; once the cap is reached, cutcur counts the calls that were not reported. With
        /// max 2, the first two calls are reported (cur becomes 2) and a third only raises cutcur
        /// to 1. With max 0, nothing is reported or counted.
        /// </summary>
        private static void CollectFuncCallDetails(nuint functionID, nuint cType, int max, ref int cur,ref int cutcur) {
            
            if (cur < max)
            {
                Imports.nef(functionID, cType);
                cur++;
            }
            else if (max > 0)
            {
                cutcur++;

            }
        }
        /// <summary>
        /// Handles an exit against the counter its entry used. A value of exactly 1 sends the
        /// native exit record and leaves the counter at 1, a value above 1 only decrements, and 0
        /// sends nothing. Example: from 3, two exits lower it to 2 and then 1, and every exit after
        /// that reports natively.
        /// </summary>
        private static void ReportFuncCallExit(nuint functionID, ref int cutcur)
        {
            if (cutcur == 1)
            {
                Imports.neef(functionID);

            }
            else if (cutcur > 1)
            {
                cutcur--;
            }
        }
        /// <summary>
        /// Entry hook for 64-bit function ids; the type code picks which cur/cutcur pair and which
        /// cap CollectFuncCallDetails uses, and Eefn must repeat the same choice.
        /// </summary>
        public static void Efn(ulong functionID, int cType)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                // Code 226 uses funcLimit and isFuncUnderLimit. Codes 300 to 305 use DbCallLimit
                // and isDBUnderLimit with maxDBLimit, the same counters MDELog and MDEELog use.
                // Every other code uses cutFuncLimit and isCutFuncUnderLimit while still capped by
                // maxFuncLimit, so the two function groups keep separate counts under one limit.
                if (cType == 226)
                {
                    CollectFuncCallDetails((nuint)functionID, (nuint)cType, curr.maxFuncLimit, ref curr.funcLimit, ref curr.isFuncUnderLimit);

                }
                else if (cType > 299 && cType < 306)
                {
                    CollectFuncCallDetails((nuint)functionID, (nuint)cType, curr.maxDBLimit, ref curr.DbCallLimit, ref curr.isDBUnderLimit);
                }
                else
                {
                    CollectFuncCallDetails((nuint)functionID, (nuint)cType, curr.maxFuncLimit, ref curr.cutFuncLimit, ref curr.isCutFuncUnderLimit);
                }
            }
        }
        /// <summary>
        /// Same routing as Efn for 32-bit ids; the uint widens to nuint implicitly, so no value is
        /// lost.
        /// </summary>
        public static void Efn2(uint functionID, int cType)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                if (cType == 226)
                {
                    CollectFuncCallDetails(functionID, (nuint)cType, curr.maxFuncLimit, ref curr.funcLimit, ref curr.isFuncUnderLimit);

                }
                else if (cType > 299 && cType < 306)
                {
                    CollectFuncCallDetails(functionID, (nuint)cType, curr.maxDBLimit, ref curr.DbCallLimit, ref curr.isDBUnderLimit);
                }
                else
                {
                    CollectFuncCallDetails(functionID, (nuint)cType, curr.maxFuncLimit, ref curr.cutFuncLimit, ref curr.isCutFuncUnderLimit);
                }
            }
        }

        /// <summary>
        /// Exit hook matching Efn. It must pick the same counter that the entry picked for the same
        /// cType, because ReportFuncCallExit unwinds only what the entry counted.
        /// </summary>
        public static void Eefn(ulong functionID, int cType)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                if (cType == 226)
                {
                    ReportFuncCallExit((nuint)functionID, ref curr.isFuncUnderLimit);
                }
                else if (cType > 299 && cType < 306)
                {
                    ReportFuncCallExit((nuint)functionID, ref curr.isDBUnderLimit);
                }
                else
                {
                    ReportFuncCallExit((nuint)functionID, ref curr.isCutFuncUnderLimit);
                }
            }
        }
        /// <summary>
        /// 32-bit counterpart of Eefn; its branch order must stay identical to Efn2's so that each
        /// exit lands on the counter its entry used.
        /// </summary>
        public static void Eefn2(uint functionID, int cType)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                if (cType == 226)
                {
                    ReportFuncCallExit(functionID, ref curr.isFuncUnderLimit);
                }
                else if (cType > 299 && cType < 306)
                {
                    ReportFuncCallExit(functionID, ref curr.isDBUnderLimit);
                }
                else
                {
                    ReportFuncCallExit(functionID, ref curr.isCutFuncUnderLimit);
                }
            }
        }
        
        /// <summary>
        /// Turns one section of the native reply into stats: each '|'-separated record is split on
        /// ',' and field 0 is the stat id passed to DCStat. For ind 0 the value comes from calling
        /// a static method named by fields 3 to 5; for ind 1 it is looked up in the data-collection
        /// map.
        /// </summary>
        private static void CollectStats(string ret, int ind)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr == null)
            {
                return;
            }

            if (ret == null)
            {
                return;
            }

            // An empty or one-character reply carries no records and is ignored.
            if (ret.Length <= 1)
            {
                return;
            }

            try
            {
                string[] records = ret.Split(new char[] { '|' });

                if (records != null && records.Length != 0)
                {
                    // The loop stops one record short, so text after the last '|' is never parsed:
                    // "a|b|" yields records "a" and "b", while "a|b" handles only "a".
                    for (int i = 0; i < records.Length - 1; i++)
                    {
                        string[] fields = records[i].Split(new char[] { ',' });

                        if (fields != null && fields.Length != 0)
                        {
                            if (ind == 0)
                            {
                                // For ind 0, field 3 is the assembly file path, field 4 the full
                                // type name and field 5 the method name. For example,
                                // "7,x,y,C:\lib\S.dll,N.T,Get|" loads that file, finds N.T.Get and
                                // reports its result's string form under id 7.
                                Assembly assmFile = Assembly.LoadFrom(fields[3]);


                                if (assmFile != null)
                                {
                                    Type objType = assmFile.GetType(fields[4]);
                                    

                                    if (objType != null)
                                    {
                                        // GetMethod by name finds public methods only, and Invoke
                                        // with a null target and null arguments needs a static
                                        // method without parameters; otherwise the call throws and
                                        // the catch below logs it.
                                        MethodInfo? m = objType.GetMethod(fields[5]);

                                        if (m != null)
                                        {
                                            // int.Parse throws on a non-numeric id. Like any
                                            // exception here, this ends the whole loop, so later
                                            // records in the same section are not processed.
                                            DCStat(m.Invoke(null, null).ToString(), int.Parse(fields[0]));
                                        }
                                    }
                                }
                            }
                            else if (ind == 1 && thObj.Dcinitialize)
                            {
                                
                                // Runs only once this request has created the map. Field 3 is a
                                // key written earlier by stdc or stdc1, and a missing key is
                                // skipped.
                                string? d = dcmap.GetData(fields[3]);
                                
                                if (d != null)
                                {
                                    DCStat(d.ToString(), int.Parse(fields[0]));
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception exception)
            {
                // Only the message is logged; the failure does not propagate to the traced app.
                Log.Error("eX(string,int) function -" + exception.Message, true);
            }
        }

        /// <summary>
        /// Cuts a reply at the first section marker, keeping the marker with the second half:
        /// "abeGTSScd" gives "ab" and "eGTSScd". Without the marker it returns null, and
        /// CollectReplyStats then parses neither half.
        /// </summary>
        private static string[] SplitAtSectionMarker(string val)
        {
            string[]? arr = null;

            int i = val.IndexOf("eGTSS");

            if (i != -1)
            {
                arr = new string[2];

                arr[0] = val.Substring(0, i);
                arr[1] = val.Substring(i);

            }
            return arr;
        }

        /// <summary>
        /// Parses both halves of a native reply and returns true when the reply carries either of
        /// the two end markers, which tells CMpr the request is over.
        /// </summary>
        private static bool CollectReplyStats(string val)
        {
            string? proceduredata = "";

            int i = 0;

            bool nodeEnd = false;
            string value = val;

            // The end test is independent of the split, so a reply with no section marker still
            // ends the request when it carries an end marker.
            if (value.Contains("eGTEnd|~|") || value.Contains("eGTSSF|~|"))
            {
                nodeEnd = true;

            }

            string?[]? arr = SplitAtSectionMarker(value);



            // i doubles as CollectStats' ind: the part before the marker goes to the method-invoke
            // path and the part from the marker on goes to the map lookup.
            while (i < 2 && arr != null)
            {
                // The first nine characters of each part are dropped before parsing, and a part of
                // nine or fewer characters is skipped. For the second part, this removes the
                // five-character marker plus the next four characters.
                if (arr[i].Length > 9)
                {
                    proceduredata = arr[i].Substring(9);

                    if (proceduredata.Length > 0)
                    {
                        CollectStats(proceduredata, i);

                    }
                }
                i++;
            }
            return nodeEnd;
        }

        /// <summary>
        /// When this variable is unset, CMpr derives the site name from the request host instead.
        /// </summary>
        private static string? GetSiteDetails()
        {
            return Environment.GetEnvironmentVariable("EG_DOTNETCORE_SITENAME");
        }
        /// <summary>
        /// Request hook: gets the HttpContext, skips static assets, creates or resumes the trace
        /// state, then sends URL, client, headers, cookies, site and timing to Npr. flag 1 lets an
        /// incoming GUID header continue a trace and re-stores the state in the call context. If
        /// the native reply signals the end, the finish data is fetched, possibly written into an
        /// HTML response, and the state is dropped.
        /// </summary>
        public static void CMpr(object contxt, int flag)
        {
            if (contxt != null)
            {
                HttpContext? context = null;
                // A DefaultHttpContext is cast directly; any other object must carry a field named
                // HttpContext, which is read by reflection.
                if (contxt.ToString().Contains(".DefaultHttpContext"))
                {
                    context = (HttpContext)contxt;
                }
                else
                {
                    context = (HttpContext?)Reflector.GetFieldValue(contxt, "HttpContext");
                }

                if (context != null)
                {
                    var request = context.Request;
                    if (request != null)
                    {
					
						string browser = "-";

                        string url = "";
						
						if(request.Scheme != null)
						{
						 if(request.Path != null)
						 {
						  url = request.Scheme+"://"+request.Host+request.Path;
						 }
						}
                        
                        // The test is a plain substring match anywhere in the URL, so
                        // "/api/data.json" is also skipped because it contains ".js".
                        if (url.Contains(".js") || url.Contains(".css") || url.Contains(".map") || url.Contains(".ico") )
                        {
                            return;
                        }
						
						// An absent header converts to a null string, which is what the branches
						// below test.
						string egGUID = request.Headers["eG-GUID"];

                        // No incoming GUID and no state on this thread starts a new root trace
                        // with a fresh GUID and node "1". The state goes into the thread-static
                        // field and both call-context slots, so later hooks and continuations find
                        // the same object.
                        if (egGUID == null && thObj == null)
                        {
                            thObj = new ThreadSpecific();
                            CallContexts.SetData("StartTrac", thObj);
                            CallContexts.LogicalSetData("StartTrac", thObj);
                            thObj.nodeCount = 1;
                            thObj.reqGUID = Guid.NewGuid().ToString();
                            thObj.nodeStr = thObj.nodeCount.ToString();

                            if (thObj.RumEnabled)
                            {
                                // The value sent to the browser looks like "<guid>#~#1||0".
                                // Requests that flag themselves as Ajax with the exact header
                                // value "isAjax:true" get it as a response header; all others get
                                // it as a cookie.
                                string EGRUM_BTM = thObj.reqGUID + "#~#" + thObj.nodeStr + "||0";
                                
                                if (request.Headers["EGRUM"].ToString() == "isAjax:true")
                                {
                                    context.Response.Headers.Append("EGRUM_BTM",EGRUM_BTM);
                                }
                                else
                                {
                                    CookieOptions c = new CookieOptions();
                                    c.HttpOnly = false;
                                    c.Secure = true;
                                    context.Response.Cookies.Append("EGRUM_BTM", EGRUM_BTM, c);
                                }
                            }


                        }
                        else if (flag == 1 && egGUID != null)
                        {
                            // flag 1 with a GUID header continues an upstream trace: the new state
                            // takes its GUID and node from the header instead of generating them.
                            thObj = new ThreadSpecific();
                            CallContexts.SetData("StartTrac", thObj);
                            CallContexts.LogicalSetData("StartTrac", thObj);
                            thObj.nodeCount = 1;


                            var eGHeader = request.Headers["eG-GUID"];
                            // "abc#~#1.2" gives reqGUID "abc" and nodeStr "1.2"; a header without
                            // the separator leaves both unset.
                            string[]? args = eGHeader.ToString().Split(new string[] { "#~#" }, StringSplitOptions.None);

                            if (args.Length > 1)
                            {
                                thObj.reqGUID = args[0];
                                thObj.nodeStr = args[1];
                            }

                            if (thObj.RumEnabled)
                            {
                                string EGRUM_BTM = thObj.reqGUID + "#~#" + thObj.nodeStr + "||0";

                                if (request.Headers["EGRUM"].ToString() == "isAjax:true")
                                {
                                    context.Response.Headers.Append("EGRUM_BTM", EGRUM_BTM);
                                }
                                else
                                {
                                    CookieOptions c = new CookieOptions();
                                    c.HttpOnly = false;
                                    c.Secure = true;
                                    context.Response.Cookies.Append("EGRUM_BTM", EGRUM_BTM, c);
                                }
                            }

                        }

                        // Re-read after the branches, so a request matching neither branch, such
                        // as one with a GUID header and flag not 1, still uses state already on
                        // the thread or in the call context; with no state, nothing is reported.
                        thObj = GetThreadSpecific();


                        if (thObj == null)
                        {
                            return;
                        }

                        // "none" is sent only when a collection is null; an empty collection sends
                        // an empty string.
                        string Hdrs = "none";
                        string Cook = "none";

                        if (request.Headers != null)
                        {
                            Hdrs = "";
                            string tvar = "";

                            foreach (string i in request.Headers.Keys)
                            {


                                tvar = i + "=" + request.Headers[i] + "#~#";

                                // Each collection is capped at 2000 characters of "name=value#~#"
                                // entries, and the loop stops at the first entry that would cross
                                // the cap. With 1990 characters gathered, a 15-character entry
                                // makes 2005 and ends the loop, even if later entries are shorter.
                                if ((tvar.Length + Hdrs.Length) > 2000)
                                    break;


                                Hdrs += tvar;

                            }

                        }

                        if (request.Cookies != null)
                        {
                            Cook = "";
                            string tvar = "";

                            foreach (string i in request.Cookies.Keys)
                            {


                                tvar = i + "=" + request.Cookies[i] + "#~#";

                                if ((tvar.Length + Cook.Length) > 2000)
                                    break;


                                Cook += tvar;

                            }
                        }

                        string? siteName = GetSiteDetails();

						// A missing variable or a single space falls back to the Host header.
						// "shop.local:8080" splits into two parts and the site becomes "8080"; a
						// host without a colon is used whole.
						if(siteName==null || siteName==" ")
						{
							siteName = request.Host.ToString();					

							string[] sitearr = siteName.Split(new char[] { ':' });

							if(sitearr.Length > 1)
							{
								siteName = sitearr[1];					
							}
							
							if(siteName == null)
							{
							 siteName = " ";
							}
						}
						
						// The site name kept on the state is what colBC and the thread hooks later
						// read.
						thObj.SiteName = siteName;
						
                        sites.setsitename(siteName);
						
						// These defaults are reported when the connection has no remote address or
						// the path base is empty.
						string remoteHost = "::1";
						string useragent= "";
						string vAppName = "/";
						
						// A connection with no remote address keeps the "::1" default.
						remoteHost = context.Connection.RemoteIpAddress?.ToString() ?? remoteHost;
						
                        useragent = request.Headers["User-Agent"].ToString();
						
                        if(request.PathBase.HasValue)
						{
							vAppName = request.PathBase;							
						}
						
						string rawURL = "";
						
						// rawURL is the path plus the query string: "/orders" with "?id=5" gives
						// "/orders?id=5". Unlike url above, it has no scheme or host.
						if(request.Path != null)
						{
							 rawURL = request.Path+request.QueryString;
						}

                        // For flag 1 the state is stored logically again, this time holding
                        // whichever object GetThreadSpecific returned.
                        if (flag == 1)
                        {
                            CallContexts.LogicalSetData("StartTrac", thObj);
                        }

                        thObj.rawURL = rawURL;
                        thObj.remoteHost = remoteHost;
                        thObj.apname = vAppName;

                        // Sends the request details natively. Both timestamps use the fixed
                        // "dd/MM/yyyy HH:mm:ss" pattern with en-US culture, local time first and
                        // then UTC, and the status code is whatever the response holds at this
                        // point.
                        nint ptr = Imports.Npr(
                              rawURL
                            , remoteHost
                            , Thread.CurrentThread.ManagedThreadId.ToString()
                            , browser
                            , thObj.reqGUID
                            , vAppName
                            , thObj.SiteName
                            , thObj.nodeStr
                            , DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.GetCultureInfo("en-US"))
                            , DateTime.UtcNow.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.GetCultureInfo("en-US"))
                            , request.Method
                            , context.Response.StatusCode.ToString()
                            , Hdrs
                            , Cook
                            , useragent
                            , flag
                            );


                        // The reply is copied into a managed string before ptr is freed below.
                        string? reply = Marshal.PtrToStringUni(ptr);

                        if (reply != null)
                        {
                            // End of request: FinT supplies the closing data, and the state is
                            // dropped once that data is handled.
                            if (CollectReplyStats(reply))
                            {
                                nint ptrRet = Imports.FinT();

                                string? data = Marshal.PtrToStringUni(ptrRet);

                                // isHtml is set from the response Content-Type; a response that is
                                // not HTML never gets the data written.
                                if (context.Response.Headers["Content-Type"].ToString().IndexOf("text/html") != -1)
                                {
                                    thObj.isHtml = true;
                                }

                                // When RumEnabled is set, finish data longer than three characters
                                // is appended to the HTML response body.
                                if (thObj.RumEnabled && data.Length > 3)
                                {
                                    if(thObj.isHtml)
                                    {
                                        context.Response.WriteAsync(data);
                                    }
                                }

                                // ptrRet is released before unSetThreadSpec. Both pointers are
                                // freed with FreeCoTaskMem, so the native side must allocate them
                                // with the COM task allocator.
                                Marshal.FreeCoTaskMem(ptrRet);

                                unSetThreadSpec();

                            }
                        }

                        // Freed on every path that called Npr, whether or not the request ended.
                        Marshal.FreeCoTaskMem(ptr);

                    }
                }

               
            }

        }

        /// <summary>
        /// Pulls a database name out of a SQLite-style connection string. Null input gives "" and
        /// an unmatched string gives " ". Branch order matters, because later tests assume the
        /// earlier ones failed.
        /// </summary>
        public static string? GetDataSourceName(string? sval)
        {
            String? dbname = " ";

            if (sval == null)
            {
                return "";
            }

            // All whitespace is removed first, so "Data Source=" is matched as "DataSource=".
            sval = Regex.Replace(sval, @"\s", "");

            // For an absolute Windows path, "Data Source=C:\dbs\app.sqlite" becomes
            // "DataSource=C:\dbs\app.sqlite", is cut before ".sqlite" and then after the last
            // backslash, giving "app".
            if (sval.IndexOf(":\\") != -1 && sval.IndexOf(".sqlite") != -1)
            {
                dbname = sval.Substring(0, sval.IndexOf(".sqlite"));

                dbname = dbname.Substring(dbname.LastIndexOf("\\") + 1);
            }
            else if (sval.IndexOf(":\\") != -1 && sval.IndexOf(".db") != -1)
            {
                dbname = sval.Substring(0, sval.IndexOf(".db"));

                dbname = dbname.Substring(dbname.LastIndexOf("\\") + 1);
            }
            else if (sval.IndexOf(":memory:") != -1 && sval.IndexOf(":memory:") == sval.Length - 8)
            {
                dbname = ":memory:";
            }
            else if (sval.IndexOf(".db") != -1 && sval.IndexOf(".db") == sval.Length - 3)
            {
                sval = sval.Substring(sval.IndexOf("DataSource=") + 11);

                dbname = sval.Substring(0, sval.IndexOf(".db"));
            }
            else if (sval.IndexOf(".db3") != -1 && sval.IndexOf(".db3") == (sval.Length - 4))
            {
                sval = sval.Substring(sval.IndexOf("DataSource=") + 11);

                dbname = sval.Substring(0, sval.IndexOf(".db"));
            }
            else if (sval.IndexOf(".sqlite") != -1 && sval.IndexOf(".sqlite") == (sval.Length - 7))
            {
                sval = sval.Substring(sval.IndexOf("DataSource=") + 11);

                dbname = sval.Substring(0, sval.IndexOf(".sqlite"));
            }
            else if (sval.IndexOf(".sqlite3") != -1 && sval.IndexOf(".sqlite3") == (sval.Length - 8))
            {
                sval = sval.Substring(sval.IndexOf("DataSource=") + 11);

                dbname = sval.Substring(0, sval.IndexOf(".sqlite"));
            }
            else if (sval.IndexOf("DataSource=:") != -1)
            {
                sval = sval.Substring(sval.IndexOf("DataSource=:") + 12);

                dbname = sval.Substring(0, sval.Length - 1);
            }
            else if (sval.IndexOf("DataSource=") != -1)
            {
                if (sval.IndexOf(".db") != -1)
                {
                    sval = sval.Substring(sval.IndexOf("DataSource=") + 11);

                    dbname = sval.Substring(0, sval.IndexOf(".db"));
                }
            }

            return dbname;
        }

        /// <summary>
        /// Reports the start of a database call while the DB cap allows it. flag DbConnectionFlag means
        /// sqlobj is a DbConnection being opened, and its connection string is reported as the call
        /// text. Any other flag means a DbCommand, reported with its parameters. Calls over the cap
        /// only raise isDBUnderLimit, which MDEELog then unwinds.
        /// </summary>
        public static void MDELog(object sqlobj, int flag)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                if (sqlobj != null)
                {
                    // Calls under maxDBLimit are reported and counted in DbCallLimit; this cap is
                    // shared with Efn's DB type codes.
                    if (curr.DbCallLimit < curr.maxDBLimit)
                    {
                        // dbHost stays a single space, as nothing below sets it.
                        String? dbHost = " ";
                        String? dataSource = " ";
                        String? dbname = " ";
                        
                        if (flag == DbConnectionFlag)
                        {
                            System.Data.Common.DbConnection connObj = (System.Data.Common.DbConnection)sqlobj;
							if(connObj != null)
							{
							string? callq = " ";

							if (connObj.DataSource != null)
							{
								dataSource = connObj.DataSource;
							}
							else
							{
								// The name is parsed from the connection string only when the
								// connection type returns a null DataSource.
								dataSource = GetDataSourceName(connObj.ConnectionString);
							}

							if (connObj.Database != null)
							{
								dbname = connObj.Database;
							}
							if(connObj.ConnectionString != null)
							{
								callq = connObj.ConnectionString;
							}

							// The first argument 1 marks a start report, matching the 0 that
							// MDEELog sends. For a connection, the call text is the whole
							// connection string and the query type is "1".
							Imports.lac((IntPtr)1, dbHost, callq, dbname, dataSource, "1");
						}

                            
                        }
                        else
                        {
                            System.Data.Common.DbCommand cmdObj = (System.Data.Common.DbCommand)sqlobj;
                            if (cmdObj != null)
                            {
                                string qType = "0";

                                string? action = " ";

                                if (cmdObj.CommandText != null)
                                {
                                    action = cmdObj.CommandText;
                                }

                                // Stored procedures are type "4" and list each parameter with its
                                // direction: "GetOrder" with @id = 5 becomes "GetOrder(@id = 5
                                // Direction-Input )".
                                if (cmdObj.CommandType == System.Data.CommandType.StoredProcedure)
                                {
                                    qType = "4";
                                    if (cmdObj.Parameters != null)
                                    {
                                        StringBuilder original = new StringBuilder();

                                        List<System.Data.Common.DbParameter> paramlist = cmdObj.Parameters.Cast<System.Data.Common.DbParameter>().ToList();

                                        if (paramlist != null)
                                        {
                                           foreach (System.Data.Common.DbParameter o in paramlist)
                                            {
                                                if (o != null)
                                                {
                                                    original.Append(string.Format("{0} = {1}{2}{3}{4}", Convert.ToString(o.ParameterName), Convert.ToString(o.Value), " Direction-", Convert.ToString(o.Direction), " "));
                                                }

                                            }
                                        }

                                        action = action + "(" + Convert.ToString(original) + ")";
                                    }
                                }
                                else
                                {
                                    // Other commands are type "0": "SELECT ..." with @id = 5
                                    // becomes "SELECT ...; Parameters -@id = 5,". The suffix is
                                    // added even when the parameter list is empty.
                                    if (cmdObj.Parameters != null)
                                    {
                                        StringBuilder original = new StringBuilder();

                                        List<System.Data.Common.DbParameter> paramlist = cmdObj.Parameters.Cast<System.Data.Common.DbParameter>().ToList();

                                        if (paramlist != null)
                                        {
                                            foreach (System.Data.Common.DbParameter o in paramlist)
                                            {
                                                if (o != null)
                                                {
                                                    original.Append(string.Format("{0} = {1},", Convert.ToString(o.ParameterName), Convert.ToString(o.Value), Environment.NewLine));
                                                }

                                            }
                                        }

                                        action = action + "; Parameters -" + Convert.ToString(original);
                                    }
                                }

                                // Database and DataSource come from the command's connection, so
                                // the command must have a connection assigned when this hook runs.
                                if (cmdObj.Connection.Database != null)
                                {
                                    dbname = cmdObj.Connection.Database;
                                }

                                

                                
                                if (cmdObj.Connection.DataSource != null)
                                {
                                    dataSource = cmdObj.Connection.DataSource;
                                }

                                Imports.lac((IntPtr)1, dbHost, action, dbname, dataSource, qType);
                            }
                        }

                        // Only reported calls raise DbCallLimit; a call over the cap raises
                        // isDBUnderLimit instead, which MDEELog then works down.
                        curr.DbCallLimit = curr.DbCallLimit + 1;

                    }
                    else
                    {
                        curr.isDBUnderLimit = curr.isDBUnderLimit + 1;
                    }
                }
            }

        }

        /// <summary>
        /// Exit hook for MDELog. It ends the native record only when isDBUnderLimit is exactly 1;
        /// otherwise it decrements. It follows the same counting rule as ReportFuncCallExit.
        /// </summary>
        public static void MDEELog(object sqlobj, int flag)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {

                // This is the same counter that Eefn uses for DB type codes, so both exit hooks
                // unwind one shared count.
                if (curr.isDBUnderLimit == 1)
                {
                    Imports.lac((IntPtr)0, "", "", "", "", "");

                }
                else
                {
                    curr.isDBUnderLimit = curr.isDBUnderLimit - 1;
                }
            }

        }

        /// <summary>
        /// Reports an ExceptionDispatchInfo once per request state. The ex flag is set before
        /// reporting, so later calls for the same state do nothing.
        /// </summary>
        public static void Mer(object e)
        {

            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                if (curr.ex != 1)
                {
                    curr.ex = 1;
                    if (e != null)
                    {
                        ExceptionDispatchInfo? obj = (ExceptionDispatchInfo)e;

                        if (obj != null)
                        {
                            string? stk = "";
                            string? mess = "";

                            if (obj.SourceException != null)
                            {
                                // Inner exception text comes first and the outer text is appended
                                // without a separator: inner "A" and outer "B" give the message
                                // "AB", and the stacks are joined the same way.
                                if (obj.SourceException.InnerException != null)
                                {
                                    stk = obj.SourceException.InnerException.StackTrace;
                                    mess = obj.SourceException.InnerException.Message;
                                }

                                stk = stk + obj.SourceException.StackTrace;
                                mess = mess + obj.SourceException.Message;

                                Imports.Ned(obj.SourceException.GetType().Name, mess, stk, curr.reqGUID, "0");
                            }
                        }
                    }

                }

            }
        }
        /// <summary>
        /// Reports an Exception for the request, then ends tracing on this thread with
        /// unSetThreadSpec and the native Mt call. Unlike Mer, it has no once-only flag, so every
        /// call reports.
        /// </summary>
        public static void Meh(object e)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                if (e != null)
                {

                    Exception? ex = (Exception)e;

                    if (ex != null)
                    {
                        string stk = "";
                        string mess = "";

                        if (ex.InnerException != null)
                        {
                            stk = ex.InnerException.StackTrace;
                            mess = ex.InnerException.Message;
                        }

                        stk = stk + ex.StackTrace;
                        mess = mess + ex.Message;

                        Imports.Ned(ex.GetType().Name, mess, stk, curr.reqGUID, "0");

                    }

                }

                // Runs even when e is null, so the request is ended whenever state exists.
                unSetThreadSpec();
                Imports.Mt();
            }
        }

        /// <summary>
        /// Reports a database exception through DbNed, joining inner and outer text as Meh does,
        /// but leaves the request state in place.
        /// </summary>
        public static void MDBECk(object e)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                if (e != null)
                {

                    Exception? ex = (Exception)e;

                    if (ex != null)
                    {
                        string stk = "";
                        string mess = "";

                        if (ex.InnerException != null)
                        {
                            stk = ex.InnerException.StackTrace;
                            mess = ex.InnerException.Message;
                        }

                        stk = stk + ex.StackTrace;
                        mess = mess + ex.Message;

                        Imports.DbNed(ex.GetType().Name, mess, stk, curr.reqGUID);

                    }

                }
            }
        }



        /// <summary>
        /// Reports the object's Destination property as the queue name with pid as its type. A null
        /// object reports "Unknown", while a non-null object without a readable Destination reports
        /// nothing.
        /// </summary>
        public static void tbcpro(object proqname, int pid)
        {
            int type = pid;

            if (proqname != null)
            {

                string? qname = Reflector.GetPropertyString(proqname, "Destination");

                if (qname != null)
                {
                    Imports.MapQName(qname, type);
                }

            }
            else
            {
                Imports.MapQName("Unknown", type);
            }
        }

        /// <summary>
        /// Uses the object's string form as the queue name; a null object reports "Unknown".
        /// </summary>
        public static void tbcons(object conqname, int cid)
        {
            int type = cid;

            if (conqname != null)
            {
                Imports.MapQName(conqname.ToString(), type);
            }
            else
            {
                Imports.MapQName("Unknown", type);
            }
        }

        /// <summary>
        /// Reads FullName from arg1, and Host and Port from arg1.Database.Server.Instance.Address
        /// by reflection, then reports them with arg2's string form. Both arguments must be
        /// non-null, or nothing is sent.
        /// </summary>
        public static void mDBchk(object arg1, object arg2)
        {
            if (arg1 != null && arg2 != null)
            {
                string? FullName = Reflector.GetPropertyString(arg1, "FullName");

                object dbserver = Reflector.GetProperty(Reflector.GetProperty(Reflector.GetProperty(Reflector.GetProperty(arg1, "Database"), "Server"), "Instance"), "Address");

                string? Host = Reflector.GetPropertyString(dbserver, "Host");

                string? Port = Reflector.GetPropertyString(dbserver, "Port");

                Imports.MDBCall(FullName, Host, Port, arg2.ToString());
            }
        }

        /// <summary>
        /// Numbers a task only when qid is 314 and request state exists; the task's Id property is
        /// stored natively together with its number.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public static void QTsk(int qid, object msqobj)
        {
            const int qTP = 314;

            if (qid == qTP)
            {

                ThreadSpecific curr = GetThreadSpecific();

                if (curr != null)
                {

                    // A state without a GUID, such as the fresh one msqAlp creates for a running
                    // task, gets "-" for both GUID and node.
                    if (curr.reqGUID == null)
                    {
                        curr.reqGUID = "-";
                        curr.nodeStr = "-";
                    }

                    string? val = Reflector.GetPropertyString(msqobj, "Id");

                    int callbackCount;
                    // The lock keeps the increment and read together, so concurrent tasks under
                    // one request get distinct numbers: with taskCount 2, the next task gets 3.
                    lock (curr.locktaskObj)
                    {
                        callbackCount = (curr.taskCount) + 1;
                        curr.taskCount = callbackCount;
                    }



                    Imports.StoreTaskGUID(val, callbackCount);
                }

            }
        }


        /// <summary>
        /// 313 is ignored. 314 numbers the task as in QTsk, under the same lock. 315 runs as the
        /// task starts: fresh state is set up on the thread and in the context for the code that
        /// runs it. 316 finishes the task and clears the state.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        public static void msqAlp(int qid, object msqobj)
        {
            const int qTBS = 313;
            const int qTS = 314;
            const int qTSF = 315;
            const int qSC = 316;

            if (qid == qTBS)
            {

            }
            else if (qid == qTS)
            {

                ThreadSpecific curr = GetThreadSpecific();

                if (curr != null)
                {
                    if (curr.reqGUID == null)
                    {
                        curr.reqGUID = "-";
                        curr.nodeStr = "-";
                    }

                    string? val = Reflector.GetPropertyString(msqobj, "Id");

                    int callbackCount;
                    lock (curr.locktaskObj)
                    {
                        curr.taskCount = (curr.taskCount) + 1;

                        callbackCount = curr.taskCount;
                    }

                    Imports.StoreTaskGUID(val, callbackCount);
                }


            }
            else if (qid == qTSF)
            {

                // A fresh state with no GUID is placed in the thread-static field and in both
                // call-context slots, so GetThreadSpecific finds it in code the task runs.
                ThreadSpecific curT = new ThreadSpecific();


                Imports.ServeTaskGUID(Reflector.GetPropertyString(msqobj, "Id"), DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.GetCultureInfo("en-US")), DateTime.UtcNow.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.GetCultureInfo("en-US")));


                CallContexts.SetData("StartTrac", curT);
                CallContexts.LogicalSetData("StartTrac", curT);
                thObj = curT;

            }


            else if (qid == qSC)
            {
                // FinTaskExec runs before the state is cleared; unSetThreadSpec acts only if this
                // thread still holds the state in thObj.
                Imports.FinTaskExec();
                unSetThreadSpec();

            }
        }

        /// <summary>
        /// Reports a queue name taken from the object's Uri, or from its StorageUri when Uri is
        /// null; with neither, nothing is sent.
        /// </summary>
        public static void azQ(int qType, object currObj)
        {
            var BlobUri = Reflector.GetProperty(currObj, "Uri");

            int queueType = qType;
            string https = "https://";

            string queueName = "";


            if (BlobUri != null)
            {
                queueName = BlobUri.ToString();

                if (queueName.Contains(https))
                {
                    int last = queueName.IndexOf(https, 0) + https.Length;
                    queueName = queueName.Substring(last);
                }

                Imports.MapQName(queueName, queueType);
            }
            else
            {
                var StorageUri = Reflector.GetProperty(currObj, "StorageUri");

                if (StorageUri != null)
                {
                    queueName = StorageUri.ToString();

                    if (queueName.Contains(https))
                    {
                        int last = queueName.IndexOf(https, 0) + https.Length;
                        queueName = queueName.Substring(last);
                    }

                    Imports.MapQName(queueName, queueType);
                }

            }
        }

        /// <summary>
        /// An empty queue name falls back to the routing key and then to "unknown". A null name is
        /// not equal to "", so it is passed to MapQName unchanged.
        /// </summary>
        public static void rbbtq(string qname, string routingKey = "", int qid = 0)
        {
            if (qname == "")
            {
                if (routingKey != "")
                {
                    qname = routingKey;
                }
                else
                {
                    qname = "unknown";
                }

            }

            Imports.MapQName(qname, qid);
        }

        /// <summary>
        /// Like rbbtq, but without the routing-key fallback.
        /// </summary>
        public static void rbtqC(string qname, int qid)
        {
            if (qname == "")
            {
                qname = "unknown";
            }

            Imports.MapQName(qname, qid);
        }

        /// <summary>
        /// Sends the object's string form as the queue name; a null object sends nothing.
        /// </summary>
        public static void actq(object obj, int ProdOrCons)
        {
            int type = ProdOrCons;

            if (obj != null)
            {
                Imports.MapQName(obj.ToString(), type);
            }

        }

        /// <summary>
        /// Reports the numeric status of an HttpResponseMessage, so NotFound is sent as "404".
        /// </summary>
        public static void MsHRes(object httpReqObj)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                if (httpReqObj != null)
                {
                    System.Net.Http.HttpResponseMessage hrm = (System.Net.Http.HttpResponseMessage)httpReqObj;

                    if (hrm != null)
                    {
                        Imports.TagResHTExit(((int)hrm.StatusCode).ToString());
                    }
                }
            }
        }

        public static void MsHRest(object httpReqObj)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                // 502 is reported when no response object is passed; otherwise the response's own
                // status is reported.
                int tCode = 502;
                if (httpReqObj != null)
                {
                    System.Net.HttpWebResponse hres = (System.Net.HttpWebResponse)httpReqObj;

                    if (hres != null)
                    {
                        tCode = (int)hres.StatusCode;
                    }
                }
                Imports.TagResHTExit(tCode.ToString());

            }
        }

        /// <summary>
        /// Tags an outgoing HttpWebRequest. It builds the node "nodeStr.nodeCount", writes the GUID
        /// and that node into the request's GUID header, reports the call and advances nodeCount.
        /// With nodeStr "1" and nodeCount 1, the first call is "1.1" and the next "1.2".
        /// </summary>
        public static void Mhct(object httpReqObj)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {

                // A state that never set nodeCount starts numbering at 1.
                if (curr.nodeCount == 0)
                {
                    curr.nodeCount = 1;
                }

                string targetURL = " ";

                curr.TempWSNode = curr.nodeStr + "." + (curr.nodeCount).ToString();

                if (httpReqObj != null)
                {

                    System.Net.HttpWebRequest hrm = (System.Net.HttpWebRequest)httpReqObj;

                    if (hrm != null)
                    {


                        if (hrm.RequestUri != null)
                        {
                            targetURL = hrm.RequestUri.AbsoluteUri;
                        }
                        else
                        {
                            return;
                        }

                        // With no GUID on the request and none in the state, the call is neither
                        // tagged nor reported.
                        if (hrm.Headers["eG-GUID"] == null && curr.reqGUID == null)
                        {
                            return;
                        }

                        // An existing header replaces nodeStr with its second part, but TempWSNode
                        // was already built from the old value, so only later calls see the
                        // change.
                        if (hrm.Headers["eG-GUID"] != null)
                        {
                            string[]? args = hrm.Headers["eG-GUID"].Split(new string[] { "#~#" }, StringSplitOptions.None);
                            curr.nodeStr = args[1];
                        }

                        hrm.Headers["eG-GUID"] = curr.reqGUID + "#~#" + curr.TempWSNode;

                        // "HTTP" is passed in the argument where Mhsct passes the port number.
                        Imports.Necd(targetURL, "HTTP", curr.TempWSNode, "");

                        // The counter rises only after a report, and under a lock, because
                        // parallel calls can share one state through the call context.
                        lock (curr.locknodcntObj)
                        {
                            curr.nodeCount = (curr.nodeCount) + 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tags an outgoing HttpRequestMessage like Mhct but adds the header instead of replacing
        /// it, and also reports the port. Unlike Mhct, it reports and advances nodeCount even with
        /// no request object or no URI, using " " as the target.
        /// </summary>
        public static void Mhsct(object httpReqObj)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                string targetURL = " ";
                string? targetPort = " ";

                curr.TempWSNode = curr.nodeStr + "." + (curr.nodeCount).ToString();

                if (httpReqObj != null)
                {

                    System.Net.Http.HttpRequestMessage hrm = (System.Net.Http.HttpRequestMessage)httpReqObj;

                    if (hrm != null)
                    {
                        if (hrm.RequestUri != null)
                        {
                            targetURL = hrm.RequestUri.AbsoluteUri;

                            targetPort = hrm.RequestUri.Port.ToString();

                        }
                    }
                    hrm.Headers.Add("eG-GUID", curr.reqGUID + "#~#" + curr.TempWSNode);
                }

                Imports.Necd(targetURL, targetPort, curr.TempWSNode, "");

                lock (curr.locknodcntObj)
                {
                    curr.nodeCount = (curr.nodeCount) + 1;
                }
            }
        }

        /// <summary>
        /// Sends a collected value with the function id and the request's site name. Nothing is
        /// sent while the site name is null or a single space.
        /// </summary>
        public static void colBC(long temp, int fType, ulong funcid)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                if (curr.SiteName != null)
                {
                    if (curr.SiteName != " ")
                    {
                        Imports.DcCalRec(temp.ToString(), curr.SiteName, (UIntPtr)funcid, fType);
                    }
                }
            }
        }

        /// <summary>
        /// String-value overload of colBC; a null value is skipped before the state is read.
        /// </summary>
        public static void colBC(string temp, int fType, ulong funcid)
        {
            if (temp != null)
            {
                ThreadSpecific curr = GetThreadSpecific();

                if (curr != null)
                {
                    if (curr.SiteName != null)
                    {
                        if (curr.SiteName != " ")
                        {
                            Imports.DcCalRec(temp.ToString(), curr.SiteName, (UIntPtr)funcid, fType);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Version of colBC for 32-bit ids; the uint widens to UIntPtr.
        /// </summary>
        public static void colBC32(long temp, int fType, uint funcid)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {
                if (curr.SiteName != null)
                {
                    if (curr.SiteName != " ")
                    {
                        Imports.DcCalRec(temp.ToString(), curr.SiteName, (UIntPtr)funcid, fType);
                    }
                }
            }
        }

        /// <summary>
        /// Version for 32-bit ids with a string value; a null value is skipped.
        /// </summary>
        public static void colBC32(string temp, int fType, uint funcid)
        {
            if (temp != null)
            {
                ThreadSpecific curr = GetThreadSpecific();

                if (curr != null)
                {
                    if (curr.SiteName != null)
                    {
                        if (curr.SiteName != " ")
                        {
                            Imports.DcCalRec(temp, curr.SiteName, (UIntPtr)funcid, fType);

                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Stores a byte-array value as UTF-8 text in the data-collection map under key, creating
        /// the map on the first store for this request state. CollectStats reads values back by
        /// key, and unSetThreadSpec deletes the map.
        /// </summary>
        public static void stdc(string key, object va)
        {
            try
            {
                if (key != null)
                {
                    // The switch has only a default case, so every key takes this path.
                    switch (key)
                    {
                        default:
                            {
                                if (va != null)
                                {
                                    ThreadSpecific curr = GetThreadSpecific();

                                    if (curr != null)
                                    {
                                        if (!curr.Dcinitialize)
                                        {
                                            curr.Dcinitialize = true;

                                            dcmap.initialize();
                                        }

                                        // A value that is not a byte array throws here; the catch
                                        // below logs it and nothing is stored.
                                        byte[] bytes=(byte[])(va);


                                        dcmap.SetData(key, System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length).ToString());
                                    }
                                }

                                break;
                            }
                    }
                }

            }
            catch (Exception exception)
            {
                Log.Error("stdc function -" + exception.Message, true);
            }

        }

        /// <summary>
        /// Stores an integer as its decimal text, so 42 becomes "42", in the same map that stdc
        /// uses.
        /// </summary>
        public static void stdc1(string key, int va)
        {
            try
            {
                if (key != null)
                {
                    ThreadSpecific curr = GetThreadSpecific();

                    if (curr != null)
                    {
                        if (!curr.Dcinitialize)
                        {
                            curr.Dcinitialize = true;

                            dcmap.initialize();
                        }


                        dcmap.SetData(key, va.ToString());
                    }


                }

            }
            catch (Exception exception)
            {
                Log.Error("stdc1() function -" + exception.Message, true);
            }


        }

        /// <summary>
        /// message is the text to log. When e is an Exception, the message is followed by the inner
        /// exception's message and then the outer one's, and the stacks are joined the same way.
        /// Reported with flag "1", unlike the exception hooks, which use "0".
        /// </summary>
        public static void errP(string? message, object e, ThreadSpecific hObj)
        {
            // hObj must be non-null, since its reqGUID is read on both paths; every caller in this
            // class passes the state it has just checked.
            if (e != null)
            {
                var exception = (Exception)e;

                if (exception != null)
                {
                    string stk = "";

                    string mess = message;

                    if (exception.InnerException != null)
                    {
                        stk = exception.InnerException.StackTrace;
                        // Here the parts are joined with spaces: message "Save failed", inner "A"
                        // and outer "B" give "Save failed A B".
                        mess = mess + " " + exception.InnerException.Message;
                    }

                    stk = stk + exception.StackTrace;
                    mess = mess + " " + exception.Message;

                    Imports.Ned(exception.GetType().Name, mess, stk, hObj.reqGUID, "1");

                }
            }
            else
            {
                // Without an exception, the type and stack are empty and only the message is sent.
                Imports.Ned("", message, "", hObj.reqGUID, "1");
            }
        }

        /// <summary>
        /// Reports obj1's string form through errP with no exception; a null obj1 is ignored.
        /// </summary>
        public static void lNEve(object obj1)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {

                if (obj1 != null)
                {
                    errP(obj1.ToString(), null, curr);
                }

            }
        }

        /// <summary>
        /// Sends obj1's text with ex2 as the exception; both must be non-null.
        /// </summary>
        public static void lNEveEx(object obj1, object ex2)
        {
            ThreadSpecific curr = GetThreadSpecific();


            if (curr != null)
            {

                if (obj1 != null && ex2 != null)
                {

                    errP(obj1.ToString(), ex2, curr);

                }
            }
        }

        /// <summary>
        /// Same behavior as lNEve.
        /// </summary>
        public static void nlogfun(object obj1)
        {
            ThreadSpecific curr = GetThreadSpecific();


            if (curr != null)
            {

                if (obj1 != null)
                {
                    errP(obj1.ToString(), null, curr);
                }

            }
        }

        /// <summary>
        /// Handles a message alone, a message with an exception, or an exception alone with " " as
        /// the message; when both are null, nothing is sent.
        /// </summary>
        public static void nlogfunex(object obj1, object ex2)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {

                if (obj1 != null)
                {
                    if (ex2 != null)
                    {
                        errP(obj1.ToString(), ex2, curr);
                    }
                    else
                    {
                        errP(obj1.ToString(), null, curr);
                    }
                }
                else
                {
                    if (ex2 != null)
                    {
                        errP(" ", ex2, curr);
                    }

                }
            }
        }

        /// <summary>
        /// Here obj1 is the exception and ex2 supplies the message text, the reverse of nlogfunex.
        /// obj1 alone uses " " as the message, and ex2 alone is sent as a plain message.
        /// </summary>
        public static void nlogfunexs(object obj1, object ex2)
        {
            ThreadSpecific curr = GetThreadSpecific();

            if (curr != null)
            {

                if (obj1 != null)
                {
                    if (ex2 != null)
                    {
                        errP(ex2.ToString(), obj1, curr);
                    }

                    else
                    {
                        errP(" ", obj1, curr);
                    }
                }
                else
                {
                    if (ex2 != null)
                    {
                        errP(ex2.ToString(), null, curr);
                    }

                }
            }
        }

        /// <summary>
        /// Reports obj1's text only when ex2 equals 1; other values are ignored.
        /// </summary>
        public static void winEvtLog(object obj1, int ex2)
        {
            if (ex2 == 1)
            {
                ThreadSpecific curr = GetThreadSpecific();

                if (curr != null)
                {

                    if (obj1 != null)
                    {
                        errP(obj1.ToString(), null, curr);
                    }
                }
            }
        }

        /// <summary>
        /// Thread start hook that always gives this thread a fresh thObj. With a parent state in
        /// the call context and flag 1, the child inherits the parent's GUID, URL, app path, site
        /// and remote host, gets node "parent.A.n" and is announced via Tpr. With any other flag, a
        /// blank Tpr is sent and the state is dropped.
        /// </summary>
        public static void RunT(int flag)
        {
            thObj = new ThreadSpecific();

            object callContextState = CallContexts.LogicalGetData("StartTrac");

            if (callContextState != null)
            {
                if (flag == 1)
                {
                    ThreadSpecific master = (ThreadSpecific)callContextState;

                    thObj.reqGUID = master.reqGUID;

                    long tStartCntMaster;
                    lock (master.lockObj)
                    {
                        // n comes from the parent's tStarted, read under the parent's lock, so
                        // sibling threads get distinct numbers: parent node "1" with tStarted 0
                        // gives the child "1.A.1".
                        tStartCntMaster = ++master.tStarted;
                    }

                    thObj.nodeStr = master.nodeStr + ".A." + tStartCntMaster.ToString();

                    thObj.rawURL = master.rawURL;

                    thObj.apname = master.apname;

                    thObj.SiteName = master.SiteName;

                    thObj.remoteHost = master.remoteHost;

                    if (thObj.rawURL == null)
                    {
                        thObj.rawURL = " ";
                    }

                    Imports.Tpr(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.GetCultureInfo("en-US")), DateTime.UtcNow.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.GetCultureInfo("en-US")), flag, thObj.reqGUID, thObj.nodeStr, thObj.SiteName, thObj.apname, thObj.rawURL);
                }
                else
                {
                    Imports.Tpr(" ", " ", flag, " ", " ", " ", " ", " ");

                    unSetThreadSpec();
                }

            }

        }

        /// <summary>
        /// Reports a thread being created under the parent state, naming it "nodeStr.A.n" from the
        /// parent's tCount, a counter separate from the tStarted that RunT and tCall use.
        /// </summary>
        public static void tSrt()
        {
            object callContextState = CallContexts.LogicalGetData("StartTrac");

            if (callContextState != null)
            {
                ThreadSpecific master = (ThreadSpecific)callContextState;

                long tCountMaster = 0;
                lock (master.lockObj)
                {
                    tCountMaster = ++master.tCount;
                }
                Imports.TStart(master.nodeStr + ".A." + tCountMaster.ToString());
            }
        }

        /// <summary>
        /// Re-tags the current thread from the parent state as RunT does for flag 1, but writes
        /// into the existing thObj, so this thread's thObj must already be set. SiteName and apname
        /// are not copied and keep whatever thObj already holds.
        /// </summary>
        public static void tCall()
        {
            object callContextState = CallContexts.LogicalGetData("StartTrac");

            if (callContextState != null)
            {
                ThreadSpecific master = (ThreadSpecific)callContextState;

                thObj.reqGUID = master.reqGUID;

                long tStartCntMaster;
                lock (master.lockObj)
                {
                    tStartCntMaster = ++master.tStarted;
                }

                thObj.nodeStr = master.nodeStr + ".A." + tStartCntMaster.ToString();

                thObj.rawURL = master.rawURL;

                Imports.NTagThread(thObj.reqGUID, thObj.nodeStr, thObj.SiteName, thObj.apname, thObj.rawURL);

            }

        }
    }



}
