/*
 * Parses an argument array into a case-insensitive map from prefixed option names to the argument
 * after each one, then looks options up by name with or without the prefix. The constructors run
 * Parse once; GetOption and HasOption then try the name as given, then with the prefix added, then
 * with it removed.
 */
using System;
using System.Collections.Generic;

namespace PrerequisiteChecks
{
	internal class CommandLineArgs
	{
		private const string DefaultPrefix = "-";

		private readonly string prefix;

		/// <summary>
		/// Keys keep their prefix as typed, e.g. "-SiteURL", and match regardless of case.
		/// </summary>
		private Dictionary<string, string> options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		protected CommandLineArgs(string[] args, string prefix)
		{
			this.prefix = (!string.IsNullOrEmpty(prefix)) ? prefix : DefaultPrefix;
			if (args != null && args.Length != 0)
			{
				Parse(args);
			}
		}

		protected CommandLineArgs(string[] args)
		{
			prefix = DefaultPrefix;
			if (args != null)
			{
				if (args.Length != 0)
				{
					Parse(args);
				}
			}
		}

		protected string Prefix
		{
			get
			{
				return prefix;
			}
		}

		private void Parse(string[] args)
		{
			for (int i = 0; i < args.Length; i++)
			{
				string name = string.Empty;
				string value = string.Empty;
				if (string.IsNullOrEmpty(args[i]))
				{
					continue;
				}
				// A name in the last position has no value and is dropped, and the following
				// argument is always taken as the value even if it starts with the prefix: "-a -b
				// c" stores only -a = "-b".
				if (IsOptionName(args[i]) && i + 1 < args.Length)
				{
					name = args[i];
					value = args[i + 1];
					// A repeated name, compared case-insensitively, keeps its first value.
					if (!options.ContainsKey(name))
					{
						options.Add(name, value);
					}
					i++;
				}
			}
		}

		protected virtual bool HasOption(string name)
		{
			string key;
			return HasOption(name, out key);
		}

		protected virtual string GetOption(string name)
		{
			string key;
			if (HasOption(name, out key))
			{
				return options[key];
			}
			return null;
		}

		private bool IsOptionName(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			return text.StartsWith(prefix);
		}

		private string RemovePrefix(string name)
		{
			if (!IsOptionName(name))
			{
				return name;
			}
			return name.Substring(prefix.Length);
		}

		private string AddPrefix(string name)
		{
			if (IsOptionName(name))
			{
				return name;
			}
			return prefix + name;
		}

		/// <summary>
		/// Because keys are stored with their prefix, a call such as GetOption("Verbose") usually
		/// matches on the second lookup as "-Verbose".
		/// </summary>
		private bool HasOption(string name, out string key)
		{
			if (!string.IsNullOrEmpty(name))
			{
				if (options.ContainsKey(name))
				{
					key = name;
					return true;
				}
				string withPrefix = AddPrefix(name);
				if (options.ContainsKey(withPrefix))
				{
					key = withPrefix;
					return true;
				}
				string withoutPrefix = RemovePrefix(name);
				if (options.ContainsKey(withoutPrefix))
				{
					key = withoutPrefix;
					return true;
				}
			}
			key = name;
			return false;
		}
	}
}
