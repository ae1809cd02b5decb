/*
 * A string list that keeps one copy of each value, comparing case-sensitively by default or
 * ignoring case when the constructor is given false. Add, AddRange and Insert compare against
 * every stored entry before storing, so each addition is linear in the list's length, and IndexOf,
 * Contains and Remove use the same comparison. The remaining members pass straight through to the
 * inner List.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace SybeTixServer
{
    /// <summary>
    /// Represents a collection of unique <see cref="String"/> objects.
    /// </summary>
    public class UniqueStringList : IList<String>
    {
        private List<String> _list;
        private bool caseSensitive = true;
        public UniqueStringList()
        {
            _list = new List<string>();
        }
        public UniqueStringList(bool caseSensitive) : this()
        {
            this.caseSensitive = caseSensitive;
        }
        /// <summary>
        /// Copies the elements of the <see cref="UniqueStringList"/> to a new array and returns it.
        /// </summary>
        /// <returns>An array containing copies of the elements of the <see cref="UniqueStringList"/>.</returns>
        public string[] ToArray()
        {
            return _list.ToArray();
        }

        private bool isContains(string value)
        {
            foreach (string item in _list)
            {
                // With caseSensitive false, Compare ignores case, so an existing Abc makes ABC
                // count as present; the comparison follows the current culture.
                if (string.Compare(item, value, !caseSensitive) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        public void AddRange(String[] stringArray)
        {
            // A null array adds nothing; each item goes through Add, so null, empty and repeated
            // entries are dropped, and in a case-insensitive list adding a, A, a keeps only a.
            if (stringArray == null) return;
            foreach (string item in stringArray)
            {
                Add(item);
            }
        }
        /// <summary>
        /// Joins the entries in stored order; an empty list gives an empty string.
        /// </summary>
        public string ToString(string separator)
        {
            return String.Join(separator, this.ToArray());
        }

        #region IList<String> Members

        public int IndexOf(string item)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (String.Compare(item, _list[i], !caseSensitive) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Does nothing when an equal string is already present, so the count may stay the same
        /// after the call.
        /// </summary>
        public void Insert(int index, string item)
        {
            if (isContains(item))
                return;
            _list.Insert(index, item);
        }

        public void RemoveAt(int index)
        {

            _list.RemoveAt(index);
        }

        public string this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                _list[index] = value;
            }
        }

        #endregion

        #region ICollection<String> Members

        public void Add(string item)
        {
            // Add skips null and empty strings as well as duplicates.
            if (!String.IsNullOrEmpty(item) && !this.isContains(item))
            {
                _list.Add(item);
            }
        }

        public void Clear()
        {
            _list.Clear();
        }

        public bool Contains(string item)
        {
            return isContains(item);
        }

        public void CopyTo(string[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            // Reports the inner List's value through the non-generic interface, which is false.
            get { return ((IList)_list).IsReadOnly; }
        }

        public bool Remove(string item)
        {
            // Removes the first entry that compares equal under the list's case rule, which may
            // differ in case from item.
            int index = IndexOf(item);
            if (index < 0)
                return false;
            _list.RemoveAt(index);
            return true;
        }

        #endregion

        #region IEnumerable<String> Members

        public IEnumerator<string> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

    }
}
