/*
 * Update parameter holding either a plain string or a Hashtable, stored unchanged in the base
 * Value.
 */
using System.Collections;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
  public class UpdateStringParameter : UpdateParameterBase
  {
    public UpdateStringParameter(string value)
      : base(value) {}

    public UpdateStringParameter(Hashtable hashtable)
      : base(hashtable) {}
  }
}
