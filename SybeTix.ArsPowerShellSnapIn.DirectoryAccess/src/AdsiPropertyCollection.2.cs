/*
 * Presents a ResultPropertyCollection as a sequence of IProperty, building a fresh AdsiProperty
 * for each entry every time it is enumerated.
 */
namespace SybeTix.ArsPowerShellSnapIn.DirectoryAccess
{
    using System.Collections;
    using System.Collections.Generic;
    using System.DirectoryServices;

    public class AdsiPropertyCollection : IEnumerable<IProperty>
    {
        private readonly ResultPropertyCollection _properties;

        public AdsiPropertyCollection(ResultPropertyCollection properties)
        {
            this._properties = properties;
        }

        #region Implementation of IEnumerable<IProperty>

        /// <summary>
        /// Each dictionary entry's key is cast to string and its value to IEnumerable, and that
        /// value collection is passed on rather than copied; the non-generic GetEnumerator below
        /// delegates here.
        /// </summary>
        IEnumerator<IProperty> IEnumerable<IProperty>.GetEnumerator()
        {
            foreach (DictionaryEntry item in this._properties)
            {
                string name = (string)item.Key;
                IEnumerable values = (IEnumerable)item.Value;

                yield return new AdsiProperty(name, values);
            }
        }

        #endregion

        #region Implementation of IEnumerable

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable<IProperty>)this).GetEnumerator();
        }

        #endregion
    }
}
