/*
 * Exposes the password port and encoding of a DirectoryEntryConfiguration, and rejects a null
 * configuration at construction. The setters write straight through to that configuration object,
 * so changes apply to the entry it belongs to.
 */
using System;
using System.DirectoryServices;


namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
	public class AdsiObjectOptions : IObjectOptions
	{
		private readonly DirectoryEntryConfiguration _options;

		public AdsiObjectOptions(DirectoryEntryConfiguration options)
		{
			if (null == options)
				throw new ArgumentNullException("options");
			_options = options;
		}

		public int PasswordPort
		{
			get { return _options.PasswordPort; }
			set { _options.PasswordPort = value; }
		}
		
		public PasswordEncodingMethod PasswordEncoding
		{
			get { return _options.PasswordEncoding; }
			set { _options.PasswordEncoding = value; }
		}
	}
}
