/*
 * A client-side filter that accepts every object. Any two instances compare equal, and all of them
 * share one hash code, so it can serve as the value meaning "no filtering".
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public class EmptyClientSideFilter : IClientSideFilter
    {
        /// <summary>
        /// Returns true for any cache, null included, without reading it.
        /// </summary>
        public bool Matches(IObjectCache cache)
        {
            return true;
        }

        #region Equality Checks

        public bool Equals(EmptyClientSideFilter obj)
        {
            return !ReferenceEquals(null, obj);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact-type check keeps instances of a derived type from comparing equal.
            if (obj.GetType() != typeof (EmptyClientSideFilter))
            {
                return false;
            }

            return Equals((EmptyClientSideFilter) obj);
        }

        #endregion

        public override int GetHashCode()
        {
            return 0;
        }

        /// <summary>
        /// The static object.Equals makes two nulls equal and null against an instance unequal;
        /// otherwise it calls the overridden Equals.
        /// </summary>
        public static bool operator ==(EmptyClientSideFilter left, EmptyClientSideFilter right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(EmptyClientSideFilter left, EmptyClientSideFilter right)
        {
            return !Equals(left, right);
        }
    }
}
