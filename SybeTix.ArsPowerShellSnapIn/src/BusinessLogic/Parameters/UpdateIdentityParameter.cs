/*
 * Normalizes the accepted identity forms into one stored value. A string passes through, a
 * directory object gives its DN, and a Guid or SecurityIdentifier becomes its string form. A
 * Hashtable is kept as it is.
 */
using System;
using System.Collections;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
  public class UpdateIdentityParameter : UpdateParameterBase
  {
    public UpdateIdentityParameter(string identity)
      : base(identity) {}

    public UpdateIdentityParameter(IGenericDirectoryObject obj)
      : base(obj.DN) {}

    public UpdateIdentityParameter(Guid guid)
      : base(guid.ToString()) {}

    public UpdateIdentityParameter(SecurityIdentifier sid)
      : base(sid.ToString()) {}

    public UpdateIdentityParameter(Hashtable hashtable)
      : base(hashtable) {}
  }
}
