/*
 * Holds attribute input as either a Hashtable or a PSObject and records which one it is in Type,
 * so callers can choose between AsHashtable and AsPSObject.
 */
using System.Collections;
using System.Management.Automation;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
  public class ObjectAttributesParameter : IObjectAttributesParameter
  {
    private readonly object value;
    private readonly ObjectAttributesType type;

    public ObjectAttributesParameter(PSObject value)
    {
      // A PSObject that wraps a Hashtable is unwrapped and treated the same as a Hashtable passed
      // in directly.
      if (value.ImmediateBaseObject is Hashtable)
      {
        this.value = value.ImmediateBaseObject;
        this.type = ObjectAttributesType.Hashtable;
      }
      else
      {
        this.value = value;
        this.type = ObjectAttributesType.PSObject;
      }
    }

    public ObjectAttributesParameter(Hashtable value)
    {
      this.value = value;
      this.type = ObjectAttributesType.Hashtable;
    }

    public object Value
    {
      get { return value; }
    }

    public ObjectAttributesType Type
    {
      get { return type; }
    }

    public Hashtable AsHashtable
    {
      // The cast throws InvalidCastException when Type is PSObject, so check Type first;
      // AsPSObject has the same rule the other way round.
      get { return (Hashtable)value; }
    }

    public PSObject AsPSObject
    {
      get { return (PSObject)value; }
    }
  }
}
