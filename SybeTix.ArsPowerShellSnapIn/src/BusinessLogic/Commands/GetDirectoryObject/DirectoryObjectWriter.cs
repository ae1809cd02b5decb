/*
 * Writes directory search results or attribute names to the PowerShell pipeline through host
 * services. Each cached object is converted to a PSObject lazily and written in turn, and output
 * stops with a warning once the size limit is passed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetDirectoryObject
{
	#region Implementation

	internal class DirectoryObjectWriter : IDirectoryObjectWriter
	{
		#region fields

		private readonly IHostServices hostServices;
		private readonly IPowershellObjectBuilder psObjectBuilder;

		#endregion

		#region constructors

		public DirectoryObjectWriter (IHostServices hostServices, IPowershellObjectBuilder psObjectBuilder)
		{
			this.hostServices = hostServices;
			this.psObjectBuilder = psObjectBuilder;
		}

		#endregion

		#region IDirectoryObjectWriter Members

		void IDirectoryObjectWriter.Write (IEnumerable<IObjectCache> objects,
			ISearchPreferences searchPreferences, IEnumerable<string> attributes)
		{
			IEnumerable<PSObject> psObjects = objects.Select (
				obj => psObjectBuilder.CreatePSObject (obj, searchPreferences, attributes));
			var total = 0;
			int maxCount = searchPreferences.SizeLimit;
			foreach (PSObject psObject in psObjects)
			{
				// With SizeLimit 3 and four objects arriving, objects 1 to 3 are written. The
				// fourth raises total to 4, which is above 3, so the warning is written in its
				// place and the loop ends. A limit of zero or less never stops output.
				if (((++total) > maxCount) && (maxCount > 0))
				{
					hostServices.WriteWarning (string.Format (StringTable.WarningMoreDataAvailable, maxCount));
					break;
				}
				hostServices.WriteObject (psObject);
			}
		}

		public void Write (IEnumerable<string> attributes)
		{
			foreach (string attribute in attributes)
			{
				hostServices.WriteObject (attribute);
			}
		}

		#endregion
	}

	#endregion
}
