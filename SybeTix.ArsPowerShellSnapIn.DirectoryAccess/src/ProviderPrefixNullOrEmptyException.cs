/*
 * Thrown by both AdsPathBuilder constructors for a null or empty prefix; catching
 * ArgumentNullException also catches it.
 */
using System;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    public class ProviderPrefixNullOrEmptyException : ArgumentNullException
	{
		public ProviderPrefixNullOrEmptyException() :
			base("Provider prefix can't be null or empty") { }
	}
}
