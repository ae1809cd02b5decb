/*
 * Exposes the password port and password encoding of a DirectoryEntry's options through
 * IObjectOptions. Reads and writes go straight to the wrapped configuration, which must be
 * non-null.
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
			if (options == null)
			{
				throw new ArgumentNullException("options");
			}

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
