// Stand-in for the management service's request channel (IEDM.ExecuteRequest): the XML requests of SybeTixServer in, its XML responses out.
using System;

namespace SybeTix.Stubs.Directory
{
    public partial class ManagementService
    {
        public string Execute(string request, AdsObject actor)
        {
            throw new NotSupportedException("The management service stand-in does not answer this request yet.");
        }
    }
}
