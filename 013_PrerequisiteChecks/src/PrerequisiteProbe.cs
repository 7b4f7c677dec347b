using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Microsoft.Win32;

namespace PrerequisiteChecks
{
	/// <summary>
	/// Registry and process probes for the Internet Explorer and Citrix Receiver checks. The user,
	/// session, administrator, registry access and UAC probes are those of ChecksHelper. Every
	/// method swallows its own exceptions and reports failure through its return value.
	/// </summary>
	internal static class PrerequisiteProbe
	{
		private const string InternetExplorerKey = @"SOFTWARE\Microsoft\Internet Explorer";
		private const string InternetSettingsKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
		private const string AutoCompleteKey = @"Software\Microsoft\Internet Explorer\Main";
		private const string Wow64CcmKey = @"Software\WOW6432Node\Citrix\ICA Client\CCM";
		private const string CcmKey = @"Software\Citrix\ICA Client\CCM";
		private const int TrustedSitesZone = 2;

		private static readonly string[] UninstallKeys =
		{
			@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
			@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
		};

		// Trusted Sites zone actions that must be 0 (Enable): run ActiveX controls and plug-ins,
		// active scripting, and script ActiveX controls marked safe for scripting.
		private static readonly string[] ScriptingActions = { "1200", "1400", "1405" };

		// The client's process names, without ".exe", as GetProcessesByName matches them.
		private static readonly string[] CitrixProcessNames =
		{
			"wfcrun32", "concentr", "redirector", "wfica32", "receiver", "cdviewer", "cpviewer", "ctxcfrui",
			"ssonsvr", "webhelper", "selfserviceplugin", "cleanup", "ConfigurationWizard", "AuthManSvr",
			"PrimaryAuthModule", "CtxWebBrowser", "storebrowse", "SelfService", "Ceip", "NPSPrompt", "SRProxy",
			"PrefPanel"
		};

		/// <summary>
		/// True when the Internet Explorer key holds a version value.
		/// </summary>
		public static bool IsInternetExplorerInstalled()
		{
			return GetInternetExplorerVersion() > 0;
		}

		/// <summary>
		/// The major part of svcVersion (IE 10 and later write it), else of Version; 0 when neither
		/// reads.
		/// </summary>
		public static int GetInternetExplorerVersion()
		{
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InternetExplorerKey))
				{
					if (key != null)
						return MajorPart(key.GetValue("svcVersion") ?? key.GetValue("Version"));
				}
			}
			catch
			{
			}
			return 0;
		}

		/// <summary>
		/// Null when the URL is missing or not absolute.
		/// </summary>
		public static Uri ParseSiteUrl(string siteUrl)
		{
			Uri site;
			if (Uri.TryCreate(siteUrl, UriKind.Absolute, out site))
				return site;
			return null;
		}

		/// <summary>
		/// Empty when the site's scheme (or "*") maps to the Trusted Sites zone: an IP address
		/// through a ZoneMap\Ranges entry, a host name through ZoneMap\Domains as the host itself,
		/// as a subkey of a parent domain, or as a "*" wildcard under one. Else the action text.
		/// </summary>
		public static string CheckTrustedSite(Uri site)
		{
			if (site == null)
				return "Please give the site URL with -SiteURL <Url>.";
			string zoneMap = InternetSettingsKey + @"\ZoneMap\";
			try
			{
				IPAddress address;
				if (IPAddress.TryParse(site.Host, out address))
				{
					using (RegistryKey ranges = Registry.CurrentUser.OpenSubKey(zoneMap + "Ranges"))
					{
						if (ranges != null)
						{
							foreach (string range in ranges.GetSubKeyNames())
							{
								using (RegistryKey key = ranges.OpenSubKey(range))
								{
									if (key != null && site.Host.Equals(Convert.ToString(key.GetValue(":Range"))) && IsTrustedZone(key, site.Scheme))
										return string.Empty;
								}
							}
						}
					}
				}
				else
				{
					string[] labels = site.Host.Split('.');
					for (int i = 0; i < labels.Length; i++)
					{
						string domain = zoneMap + @"Domains\" + string.Join(".", labels, i, labels.Length - i);
						string[] candidates = i == 0
							? new[] { domain }
							: new[] { domain + @"\" + string.Join(".", labels, 0, i), domain + @"\*" };
						foreach (string candidate in candidates)
						{
							using (RegistryKey key = Registry.CurrentUser.OpenSubKey(candidate))
							{
								if (IsTrustedZone(key, site.Scheme))
									return string.Empty;
							}
						}
					}
				}
			}
			catch
			{
			}
			return "Please add the site " + site.Scheme + "://" + site.Host + " to the Trusted Sites zone at the registry key " + Registry.CurrentUser + @"\" + zoneMap.TrimEnd('\\') + ".";
		}

		/// <summary>
		/// Empty when neither "Use FormSuggest" nor "FormSuggest Passwords" is "yes"; else the
		/// action text naming the enabled ones.
		/// </summary>
		public static string CheckAutoComplete()
		{
			string enabled = string.Empty;
			try
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AutoCompleteKey))
				{
					if (key != null)
					{
						foreach (string name in new[] { "Use FormSuggest", "FormSuggest Passwords" })
						{
							if ("yes".Equals(Convert.ToString(key.GetValue(name)), StringComparison.OrdinalIgnoreCase))
								enabled += (enabled.Length > 0 ? " and " : string.Empty) + name;
						}
					}
				}
			}
			catch
			{
			}
			if (enabled.Length == 0)
				return string.Empty;
			return "Please change the value to no for the key " + enabled + " at the registry key " + Registry.CurrentUser + @"\" + AutoCompleteKey;
		}

		/// <summary>
		/// Empty when every scripting action of the Trusted Sites zone is 0 (Enable); else the
		/// action text naming the others, including missing ones.
		/// </summary>
		public static string CheckSecuritySettings()
		{
			string zoneKey = InternetSettingsKey + @"\Zones\" + TrustedSitesZone;
			string wrong = string.Empty;
			try
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(zoneKey))
				{
					foreach (string action in ScriptingActions)
					{
						object value = key == null ? null : key.GetValue(action);
						if (value == null || Convert.ToInt64(value) != 0)
							wrong += (wrong.Length > 0 ? ", " : string.Empty) + action;
					}
				}
			}
			catch
			{
				wrong = string.Join(", ", ScriptingActions);
			}
			if (wrong.Length == 0)
				return string.Empty;
			return "Please enable ActiveX controls and scripting in the Trusted Sites zone: change the value to 0 for the key " + wrong + " at the registry key " + Registry.CurrentUser + @"\" + zoneKey;
		}

		public static bool IsCitrixReceiverInstalled()
		{
			return FindInstalled("Citrix Receiver") != null;
		}

		/// <summary>
		/// The major part of the Receiver's DisplayVersion, 0 when it is missing.
		/// </summary>
		public static int GetCitrixReceiverVersion()
		{
			return MajorPart(FindInstalled("Citrix Receiver"));
		}

		public static bool IsCitrixOnlinePluginInstalled()
		{
			return FindInstalled("Citrix Online Plug") != null;
		}

		/// <summary>
		/// Empty when the CCM key exists under either path; else the full path where it is expected
		/// for this OS bitness.
		/// </summary>
		public static string CheckCcmKey()
		{
			try
			{
				using (RegistryKey key = OpenCcmKey())
				{
					if (key != null)
						return string.Empty;
				}
			}
			catch
			{
			}
			return ExpectedCcmKey();
		}

		public static string CheckAllowLiveMonitoring()
		{
			return CheckCcmValue("AllowLiveMonitoring");
		}

		public static string CheckAllowSimulationApi()
		{
			return CheckCcmValue("AllowSimulationAPI");
		}

		public static bool AreCitrixProcessesRunning()
		{
			foreach (string name in CitrixProcessNames)
			{
				try
				{
					if (Process.GetProcessesByName(name).Length > 0)
						return true;
				}
				catch
				{
				}
			}
			return false;
		}

		/// <summary>
		/// Empty only when the value reads as the integer 1; "Value Invalid" for another value,
		/// "Key Invalid" when the value or the key is missing, each followed by "~" and the expected
		/// key path.
		/// </summary>
		private static string CheckCcmValue(string name)
		{
			string status;
			try
			{
				using (RegistryKey key = OpenCcmKey())
				{
					if (key == null || key.GetValue(name) == null)
						status = "Key Invalid";
					else
						status = Convert.ToInt64(key.GetValue(name).ToString()) == 1 ? string.Empty : "Value Invalid";
				}
			}
			catch
			{
				status = "Key Invalid";
			}
			if (status.Length == 0)
				return status;
			return status + "~" + ExpectedCcmKey();
		}

		private static RegistryKey OpenCcmKey()
		{
			return Registry.LocalMachine.OpenSubKey(Wow64CcmKey) ?? Registry.LocalMachine.OpenSubKey(CcmKey);
		}

		/// <summary>
		/// The x86 program folder stands for a 64-bit OS, whose 32-bit client reads the WOW6432Node
		/// path.
		/// </summary>
		private static string ExpectedCcmKey()
		{
			bool is64Bit = false;
			try
			{
				is64Bit = Directory.Exists(@"C:\Program Files (x86)\");
			}
			catch
			{
			}
			return Registry.LocalMachine + @"\" + (is64Bit ? Wow64CcmKey : CcmKey);
		}

		/// <summary>
		/// The DisplayVersion of the first uninstall entry whose DisplayName starts with the given
		/// text, in any letter case; "" when it has none, null when no entry matches.
		/// </summary>
		private static string FindInstalled(string displayName)
		{
			foreach (string uninstall in UninstallKeys)
			{
				try
				{
					using (RegistryKey products = Registry.LocalMachine.OpenSubKey(uninstall))
					{
						if (products == null)
							continue;
						foreach (string product in products.GetSubKeyNames())
						{
							using (RegistryKey key = products.OpenSubKey(product))
							{
								if (key != null && Convert.ToString(key.GetValue("DisplayName")).StartsWith(displayName, StringComparison.OrdinalIgnoreCase))
									return Convert.ToString(key.GetValue("DisplayVersion"));
							}
						}
					}
				}
				catch
				{
				}
			}
			return null;
		}

		/// <summary>
		/// True when the key maps the scheme, or every scheme ("*"), to the Trusted Sites zone.
		/// </summary>
		private static bool IsTrustedZone(RegistryKey key, string scheme)
		{
			if (key == null)
				return false;
			object zone = key.GetValue(scheme) ?? key.GetValue("*");
			return zone != null && Convert.ToInt64(zone) == TrustedSitesZone;
		}

		private static int MajorPart(object version)
		{
			int major;
			if (version != null && int.TryParse(version.ToString().Split('.')[0], out major))
				return major;
			return 0;
		}
	}
}
