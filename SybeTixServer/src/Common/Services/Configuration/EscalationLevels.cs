/*
 * A mutable collection of EscalationLevel objects in which level numbers act as keys. Add replaces
 * any existing level that has the same LevelNumber, and GetLevel finds a level by number with a
 * linear scan. Storage is a private Collection<EscalationLevel>, and enumeration follows insertion
 * order, not level number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using SybeTixServer.Requests;
using SybeTixServer.Common.Services.Configuration;
using SybeTixServer.XmlObjects;


namespace SybeTixServer.Common.Services.Configuration
{
    public class EscalationLevels : ICollection<EscalationLevel>
    {
        #region Methods
        /// <summary>
        /// Negative numbers return null at once; otherwise the whole list is scanned and the last
        /// match, or null, is returned.
        /// </summary>
        public EscalationLevel GetLevel(int levelNumber)
        {
            if(levelNumber < 0)
                return null;

            EscalationLevel result = null;

            foreach(EscalationLevel n in _levels)
            {
                if(n.LevelNumber == levelNumber)
                    result = n;
            }

            return result;
        }

        #endregion

        #region ICollection<EscalationLevel> Members

        public void Add(EscalationLevel item)
        {
            // Null is rejected with NullReferenceException, as in Contains and Remove.
            if(item == null)
                throw new NullReferenceException("EscalationLevel");

            // Replacing removes the old level and appends the new one, so the new level moves to
            // the end of enumeration order. Example: adding levels 0, 1 and then a new 0
            // enumerates as 1, 0.
            EscalationLevel existingLevel = GetLevel(item.LevelNumber);
            if(existingLevel != null)
            {
                Remove(existingLevel);
            }

            _levels.Add(item);
        }

        public void Clear()
        {
            _levels.Clear();
        }

        public bool Contains(EscalationLevel item)
        {
            if(item == null)
                throw new NullReferenceException("EscalationLevel");

            return _levels.Contains(item);
        }

        public void CopyTo(EscalationLevel[] array, int arrayIndex)
        {
            _levels.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _levels.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(EscalationLevel item)
        {
            if(item == null)
                throw new NullReferenceException("EscalationLevel");

            return _levels.Remove(item);
        }

        public IEnumerator<EscalationLevel> GetEnumerator()
        {
            return _levels.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        private readonly Collection<EscalationLevel> _levels = new Collection<EscalationLevel>();//our real list
    }
}
