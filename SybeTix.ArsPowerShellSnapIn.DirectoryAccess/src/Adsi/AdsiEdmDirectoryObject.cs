/*
 * Directory object variant whose native ADSI object also exposes IEDM, which adds request
 * controls, a dedicated searcher and DN-based group membership edits. CreateDirectoryObject keeps
 * child objects of the same variant.
 */
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;

using Interop.ArsAdsi;

using SybeTix.ArsPowerShellSnapIn.Utility;

namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess.Adsi
{
	internal class AdsiEdmDirectoryObject : AdsiDirectoryObject
	{
		internal AdsiEdmDirectoryObject(IDirectory directory, DirectoryEntry dirEntry)
			: base(directory, dirEntry)
		{
		}

		public override void SetControl(string name, string value)
		{
			// The cast throws InvalidCastException if the bound native object does not implement
			// IEDM.
			var edm = (IEDM)DirectoryEntry.NativeObject;
			edm.set_Control(name, true, value);
		}

		public override string GetControl(string name)
		{
			var edm = (IEDM)DirectoryEntry.NativeObject;
			return edm.get_Control(name, true) as string;
		}

		protected override IDirectoryObject CreateDirectoryObject(DirectoryEntry directoryEntry)
		{
			return new AdsiEdmDirectoryObject(Directory, directoryEntry);
		}

		public override IDirectorySearcher GetSearcher()
		{
			return new ArsAdsiDirectorySearcher(this.DirectoryEntry);
		}

		public override void AddMember(string[] adsPath)
		{
			// Each ADs path is reduced to its DN with AdsPath.GetDN before the write to member,
			// and ToArray runs the lazy Select before that write.
			IEnumerable<string> dns = adsPath.Select(path => AdsPath.GetDN(path));
			AddAttributeValues("member", dns.ToArray());
		}

		public override void RemoveMember(string[] adsPath)
		{
			IEnumerable<string> dns = adsPath.Select(path => AdsPath.GetDN(path));
			DeleteAttributeValues("member", dns.ToArray());
		}

	}
}
