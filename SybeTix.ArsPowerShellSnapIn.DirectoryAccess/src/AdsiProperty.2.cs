/*
 * Pairs an attribute name with its values exactly as passed in; the constructor stores both
 * references without checks, so either may be null.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    using System.Collections;

    public class AdsiProperty : IProperty
    {
        private readonly string _name;
        private readonly IEnumerable _values;

        public AdsiProperty(string name, IEnumerable values)
        {
            this._name = name;
            this._values = values;
        }

        public string Name
        {
            get { return this._name; }
        }

        public IEnumerable Values
        {
            get { return this._values; }
        }
    }
}
