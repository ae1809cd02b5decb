/*
 * Base for update parameters: stores one value given by a subclass constructor and exposes it
 * read-only through Value.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters
{
  public abstract class UpdateParameterBase : IUpdateParameter
  {
    private readonly object value;

    protected UpdateParameterBase(object value)
    {
      this.value = value;
    }

    public object Value
    {
      get { return value; }
    }
  }
}
