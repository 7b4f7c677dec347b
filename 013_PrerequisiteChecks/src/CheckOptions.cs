/*
 * Exposes the Verbose and SiteURL options, parsed by CommandLineArgs, as typed properties.
 */
namespace PrerequisiteChecks
{
	internal class CheckOptions : CommandLineArgs
	{
		public CheckOptions(string[] args)
			: base(args)
		{
		}

        public CheckOptions(string[] args, string prefix)
			: base(args, prefix)
		{
		}

		public bool Verbose
		{
			get
			{
				string value = GetOption("Verbose");
				// A missing or empty value means verbose; otherwise only a value starting with y
				// or Y does, so "No" or "true" turn it off.
				if (string.IsNullOrEmpty(value))
				{
					return true;
				}
				if (value.ToLower().StartsWith("y"))
				{
					return true;
				}
				return false;
			}
		}

		public string SiteUrl
		{
			get
			{
				return GetOption("SiteURL");
			}
		}
	}
}
