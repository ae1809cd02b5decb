/*
 * Keeps optional creation and modification time bounds, set through write-only properties, and
 * tests a directory object's CreationDate and ModificationDate against them with both bounds
 * inclusive. The At setters fix a whole-day range and overwrite any earlier bounds. The Before and
 * After setters only fill a bound that is still empty, so the order of assignment decides which
 * value wins.
 */
using System;
namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ClientSideFilters : ICloneable
    {
        private DateTime? _createdAfter = null;
        private DateTime? _createdBefore = null;
        private DateTime? _changedAfter = null;
        private DateTime? _changedBefore = null;

        public DateTime CreatedAt
        {
            set
            {
                // A value at 14:30 gives midnight of that day through 23:59:59.999, which covers
                // the whole calendar day.
                _createdAfter = value.Date;
                _createdBefore = value.Date.AddDays(1).AddMilliseconds(-1);
            }
        }
        public DateTime CreatedBefore
        {
            set
            {
                // Ignored once a bound exists, including one already set by CreatedAt.
                if (!_createdBefore.HasValue) _createdBefore = value;
            }
        }
        public DateTime CreatedAfter
        {
            set
            {
                if (!_createdAfter.HasValue) _createdAfter = value;
            }
        }
        public DateTime ChangedAt
        {
            set
            {
                _changedAfter = value.Date;
                _changedBefore = value.Date.AddDays(1).AddMilliseconds(-1);
            }
        }
        public DateTime ChangedAfter
        {
            set
            {
                // Ignored once a bound exists, including one already set by ChangedAt.
                if (!_changedAfter.HasValue) _changedAfter = value;
            }
        }
        public DateTime ChangedBefore
        {
            set
            {
                if (!_changedBefore.HasValue) _changedBefore = value;
            }
        }

        /// <summary>
        /// With no bound set every object matches; otherwise each set bound must hold, the after
        /// bound as &gt;= and the before bound as &lt;=.
        /// </summary>
        public bool MatchCreationDate(LegacyDirectoryObject dirObject)
        {
            // no creation criteria selected
            if ((!_createdAfter.HasValue) && (!_createdBefore.HasValue))
            {
                return true;
            }

            // between is selected
            if (_createdAfter.HasValue && _createdBefore.HasValue)
            {
                return dirObject.CreationDate >= _createdAfter.Value && dirObject.CreationDate <= _createdBefore.Value;
            }

            // after is selected
            if (_createdAfter.HasValue)
            {
                return dirObject.CreationDate >= _createdAfter.Value;
            }

            // before is selected
            if (_createdBefore.HasValue)
            {
                return dirObject.CreationDate <= _createdBefore;
            }

            return true;
        }

        /// <summary>
        /// Same rules as MatchCreationDate, applied to ModificationDate with the changed bounds.
        /// </summary>
        public bool MatchChangedDate(LegacyDirectoryObject dirObject)
        {
            // no changed criteria selected
            if ((!_changedAfter.HasValue) && (!_changedBefore.HasValue))
            {
                return true;
            }

            // between is selected
            if (_changedAfter.HasValue && _changedBefore.HasValue)
            {
                return dirObject.ModificationDate >= _changedAfter.Value && dirObject.ModificationDate <= _changedBefore.Value;
            }

            // after is selected
            if (_changedAfter.HasValue)
            {
                return dirObject.ModificationDate >= _changedAfter.Value;
            }

            // before is selected
            if (_changedBefore.HasValue)
            {
                return dirObject.ModificationDate <= _changedBefore;
            }

            return true;
        }

        /// <summary>
        /// Nullable DateTime values are copied by value, so the copy's bounds can change without
        /// affecting this instance.
        /// </summary>
        public object Clone()
        {
            var c = new ClientSideFilters();
            c._createdAfter = this._createdAfter;
            c._createdBefore = this._createdBefore;
            c._changedAfter = this._changedAfter;
            c._changedBefore = this._changedBefore;

            return c;
        }
    }
}
