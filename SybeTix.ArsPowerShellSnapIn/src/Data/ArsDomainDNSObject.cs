/*
 * Presents a domain object's password and lockout policy attributes as values paired with readable
 * display text. Interval attributes are read through LargeIntegerUtility and then negated, so
 * intervals the reader returns as negative come out positive. Count attributes are unboxed as int
 * and given a unit suffix. Every property reads its attribute again on each access, except Sid,
 * which is parsed once and cached in _sid.
 */
using System;
using System.Security.Principal;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using System.ComponentModel;

namespace SybeTix.ArsPowerShellSnapIn.Data
{
    public class ArsDomainDNSObject : LegacyDirectoryObject
    {
        /// <summary>
        /// Set on the first Sid read and reused afterwards.
        /// </summary>
        private SecurityIdentifier _sid;

        public ArsDomainDNSObject( IEnvironment environment, ArsConnection connection, IDirectoryObject directoryObject, ISearchResult searchResult )
            : base( environment, connection, directoryObject, searchResult )
        {
        }

        public string DnsName
        {
            get
            {
                // Trailing spaces and slashes are stripped from the canonical name, so "ad.test/"
                // yields "ad.test".
                return ( CanonicalName.TrimEnd( new char[] { ' ', '/' } ) );
            }
        }

        /// <summary>
        /// The objectSid bytes are parsed from offset 0 only on the first read; later reads return
        /// the cached instance.
        /// </summary>
        public override SecurityIdentifier Sid
        {
            get
            {
                if( _sid == null )
                {
                    byte[] sid = (byte[])GetAttributeValue( "objectSid" );

                    _sid = new SecurityIdentifier( sid, 0 );
                }

                return _sid;
            }
        }

        public DisplayNameWrapper<System.TimeSpan?> MinimumPasswordAge
        {
            get
            {
                object value = GetAttributeValue( "minPwdAge" );

                TimeSpan? minimumPasswordAge = LargeIntegerUtility.GetTimespanFromLargeInteger( value );

                // Negation turns a reader result of minus two days into two days; a null reader
                // result stays null and is labelled "Not set" below.
                TimeSpan? wrappedPasswordAge = ( minimumPasswordAge != null ) ? (TimeSpan?)-minimumPasswordAge : null;

                var outputValue = (DisplayNameWrapper<TimeSpan?>)wrappedPasswordAge;

                if( !wrappedPasswordAge.HasValue )
                {
                    outputValue.DisplayName = "Not set";
                }
                else
                {
                    // Days truncates, so one day and twelve hours shows as "1 days".
                    outputValue.DisplayName = wrappedPasswordAge.Value.Days + " days";
                }

                return outputValue;
            }
        }

        public DisplayNameWrapper<System.TimeSpan?> MaximumPasswordAge
        {
            get
            {
                object value = GetAttributeValue( "maxPwdAge" );

                TimeSpan? maximumPasswordAge = LargeIntegerUtility.GetTimespanFromLargeInteger( value );

                // long.MinValue (passwords never expire) has no positive counterpart, so it reads as not set.
                TimeSpan? wrappedPasswordAge = ( maximumPasswordAge != null && maximumPasswordAge != TimeSpan.MinValue ) ? (TimeSpan?)-maximumPasswordAge : null;

                var outputValue = (DisplayNameWrapper<TimeSpan?>)wrappedPasswordAge;

                if( !wrappedPasswordAge.HasValue )
                {
                    outputValue.DisplayName = "Not set";
                }
                else
                {
                    outputValue.DisplayName = wrappedPasswordAge.Value.Days + " days";
                }

                return outputValue;
            }
        }

        public DisplayNameWrapper<System.TimeSpan?> LockoutDuration
        {
            get
            {
                object value = GetAttributeValue( "lockoutDuration" );

                TimeSpan? lockoutDuration = LargeIntegerUtility.GetTimespanFromLargeInteger( value );

                // long.MinValue (locked until an administrator unlocks) has no positive counterpart, so it reads as not set.
                TimeSpan? wrappedLockoutDuration = ( lockoutDuration != null && lockoutDuration != TimeSpan.MinValue ) ? (TimeSpan?)-lockoutDuration : null;

                var outputValue = (DisplayNameWrapper<TimeSpan?>)wrappedLockoutDuration;

                if( !wrappedLockoutDuration.HasValue )
                {
                    outputValue.DisplayName = "Not set";
                }
                else
                {
                    // TotalMinutes is truncated to an int, so 30.5 minutes shows as "30 minutes".
                    outputValue.DisplayName = (int)wrappedLockoutDuration.Value.TotalMinutes + " minutes";
                }

                return outputValue;
            }
        }

        public DisplayNameWrapper<int> LockoutTreshold
        {
            get
            {
                // The unboxing cast needs the attribute to hold an int; an absent value makes it
                // throw rather than give a default.
                int value = (int)GetAttributeValue( "lockoutThreshold" );

                DisplayNameWrapper<int> outputValue = (DisplayNameWrapper<int>)value;

                // The raw count is joined with a unit, so 5 gives "5 invalid logon attempts"; zero
                // gets no special label and shows as "0 invalid logon attempts".
                outputValue.DisplayName = value + " invalid logon attempts";

                return outputValue;
            }
        }

        public DisplayNameWrapper<System.TimeSpan?> ResetLockoutCounterAfter
        {
            get
            {
                object value = GetAttributeValue( "lockOutObservationWindow" );

                TimeSpan? resetLockoutCounterAfter = LargeIntegerUtility.GetTimespanFromLargeInteger( value );

                // Negated like the other intervals, and labelled below in whole minutes like
                // LockoutDuration.
                TimeSpan? wrappedLockoutObservationWindow = ( resetLockoutCounterAfter != null ) ? (TimeSpan?)-resetLockoutCounterAfter : null;

                var outputValue = (DisplayNameWrapper<TimeSpan?>)wrappedLockoutObservationWindow;

                if( !wrappedLockoutObservationWindow.HasValue )
                {
                    outputValue.DisplayName = "Not set";
                }
                else
                {
                    outputValue.DisplayName = (int)wrappedLockoutObservationWindow.Value.TotalMinutes + " minutes";
                }

                return outputValue;
            }
        }

        public DisplayNameWrapper<int> PasswordHistoryLength
        {
            get
            {
                // Unboxed like the lockout threshold, so the attribute must be present as an int.
                int value = (int)GetAttributeValue( "pwdHistoryLength" );

                DisplayNameWrapper<int> outputValue = (DisplayNameWrapper<int>)value;

                outputValue.DisplayName = value + " passwords remembered";

                return outputValue;
            }
        }

        public DisplayNameWrapper<int> MinimumPasswordLength
        {
            get
            {
                // Same unboxing rule; the label appends " characters" to the count, e.g. 8 gives
                // "8 characters".
                int value = (int)GetAttributeValue( "minPwdLength" );

                DisplayNameWrapper<int> outputValue = (DisplayNameWrapper<int>)value;

                outputValue.DisplayName = value + " characters";

                return outputValue;
            }
        }
    }
}
