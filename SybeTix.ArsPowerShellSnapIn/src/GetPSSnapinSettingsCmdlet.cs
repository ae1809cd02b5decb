/*
 * Returns one of thirteen built-in defaults from SnapinSettings, picked by exactly one switch.
 * Each switch setter stores its flag in a protected field and raises a shared counter when the
 * flag goes from off to on. ProcessRecord relies on parameter binding having already filled the
 * flags and the counter. It rejects any count other than one, then walks a fixed if/else chain and
 * writes the value whose flag is set.
 */
using System.Management.Automation;
using Microsoft.PowerShell.Commands;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn
{
    /// <summary>
    /// Returns exactly one built-in default setting chosen by a single switch.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "QADPSSnapinSettings")]
    public class GetPSSnapinSettingsCmdlet: PSCmdlet
    {
        #region SpecificFields

        /// <summary>
        /// Counts switches that went from off to on, so the same switch bound twice is counted
        /// once.
        /// </summary>
        private int numberOfSetParameters;

        #endregion

        #region OutputSelectionSwitches

        /// <summary>
        /// One flag per switch below, thirteen in all, each matching one branch of the
        /// ProcessRecord chain; all start false, so an unbound switch never selects output.
        /// </summary>
        protected bool returnDefaultExcludedProperties;
        protected bool returnDefaultPropertiesExcludedFromNonBaseSearch;
        protected bool returnInteger8AttributesThatContainDateTimes;
        protected bool returnInteger8AttributesThatContainNegativeTimeSpans;
        protected bool returnDefaultPageSize;
        protected bool returnDefaultSizeLimit;
        protected bool returnDefaultSearchScope;
        protected bool returnDefaultWildcardMode;
        protected bool returnDefaultOutputPropertiesForUserObject;
        protected bool returnDefaultOutputPropertiesForGroupObject;
        protected bool returnDefaultOutputPropertiesForComputerObject;
        protected bool returnDefaultOutputPropertiesForAdObject;
        protected bool returnDefaultOutputPropertiesForPasswordSettingsObject;

        #endregion

        #region HostSpecificParameters

        /// <summary>
        /// Each switch in this group gets a short alias made from the initials of its name, so -dep
        /// binds the same as -DefaultExcludedProperties.
        /// </summary>
        [Alias("dep")]
        [Parameter]
        public SwitchParameter DefaultExcludedProperties
        {
            // The getter hands back the stored bool, which converts implicitly to SwitchParameter.
            get { return returnDefaultExcludedProperties; }
            set
            {
                // Only an off-to-on change counts; -Switch:$false, or setting it again, leaves the
                // count unchanged. Turning a switch back off does not lower the count.
                if (!returnDefaultExcludedProperties && value)
                    numberOfSetParameters++;
                // The flag is stored after the count test because the test needs the old value. If
                // the two lines were swapped, the test would always see the new value and no
                // switch would ever be counted.
                returnDefaultExcludedProperties = value;
            }
        }

        /// <summary>
        /// Same off-to-on counting as the first switch; for example, binding -dpefnbs alone moves
        /// the count from 0 to 1.
        /// </summary>
        [Alias("dpefnbs")]
        [Parameter]
        public SwitchParameter DefaultPropertiesExcludedFromNonBaseSearch
        {
            get { return returnDefaultPropertiesExcludedFromNonBaseSearch; }
            set
            {
                if (!returnDefaultPropertiesExcludedFromNonBaseSearch && value)
                    numberOfSetParameters++;
                // The flag is written last, after the test reads it, as in the other setters.
                returnDefaultPropertiesExcludedFromNonBaseSearch = value;
            }
        }

        /// <summary>
        /// This switch and the next one select lists of Integer8 attributes, which are returned as
        /// stored in SnapinSettings.
        /// </summary>
        [Alias("i8atcdt")]
        [Parameter]
        public SwitchParameter Integer8AttributesThatContainDateTimes
        {
            get { return returnInteger8AttributesThatContainDateTimes; }
            set
            {
                if (!returnInteger8AttributesThatContainDateTimes && value)
                    numberOfSetParameters++;
                // Storing the new value allows a later -Switch:$false to clear the flag, but the
                // count keeps the earlier increment.
                returnInteger8AttributesThatContainDateTimes = value;
            }
        }

        /// <summary>
        /// With this switch and -i8atcdt both given, the count reaches 2 and ProcessRecord throws
        /// instead of choosing one.
        /// </summary>
        [Alias("i8atcnts")]
        [Parameter]
        public SwitchParameter Integer8AttributesThatContainNegativeTimeSpans
        {
            get { return returnInteger8AttributesThatContainNegativeTimeSpans; }
            set
            {
                if (!returnInteger8AttributesThatContainNegativeTimeSpans && value)
                    numberOfSetParameters++;
                returnInteger8AttributesThatContainNegativeTimeSpans = value;
            }
        }

        #endregion

        #region FilterBuildingDefaultGroup

        /// <summary>
        /// The four switches in this group select defaults used when searches are built: page size,
        /// size limit, scope and wildcard mode.
        /// </summary>
        [Alias("dps")]
        [Parameter]
        public SwitchParameter DefaultPageSize
        {
            get { return returnDefaultPageSize; }
            set
            {
                if (!returnDefaultPageSize && value)
                    numberOfSetParameters++;
                // Because the count only grows, -dps:$true then -dps:$false still leaves the count
                // at 1 but no flag set, so ProcessRecord writes nothing.
                returnDefaultPageSize = value;
            }
        }

        /// <summary>
        /// Same counting rule; a call with only -dsl yields a count of 1 and writes the default
        /// size limit.
        /// </summary>
        [Alias("dsl")]
        [Parameter]
        public SwitchParameter DefaultSizeLimit
        {
            get { return returnDefaultSizeLimit; }
            set
            {
                if (!returnDefaultSizeLimit && value)
                    numberOfSetParameters++;
                returnDefaultSizeLimit = value;
            }
        }

        /// <summary>
        /// Same counting rule; a call with only -dss writes the default search scope.
        /// </summary>
        [Alias("dss")]
        [Parameter]
        public SwitchParameter DefaultSearchScope
        {
            get { return returnDefaultSearchScope; }
            set
            {
                if (!returnDefaultSearchScope && value)
                    numberOfSetParameters++;
                returnDefaultSearchScope = value;
            }
        }

        /// <summary>
        /// Same counting rule; a call with only -dwm writes the default wildcard mode.
        /// </summary>
        [Alias("dwm")]
        [Parameter]
        public SwitchParameter DefaultWildcardMode
        {
            get { return returnDefaultWildcardMode; }
            set
            {
                if (!returnDefaultWildcardMode && value)
                    numberOfSetParameters++;
                returnDefaultWildcardMode = value;
            }
        }

        #endregion

        #region SpecificOutputDataDefaultGroup

        /// <summary>
        /// The switches in this group select the default output property sets for one object kind
        /// each.
        /// </summary>
        [Alias("dopfuo")]
        [Parameter]
        public SwitchParameter DefaultOutputPropertiesForUserObject
        {
            get { return returnDefaultOutputPropertiesForUserObject; }
            set
            {
                if (!returnDefaultOutputPropertiesForUserObject && value)
                    numberOfSetParameters++;
                // The same store-after-test order as the other setters keeps the count correct.
                returnDefaultOutputPropertiesForUserObject = value;
            }
        }

        /// <summary>
        /// Same counting rule; a call with only -dopfgo writes the group object's default output
        /// properties.
        /// </summary>
        [Alias("dopfgo")]
        [Parameter]
        public SwitchParameter DefaultOutputPropertiesForGroupObject
        {
            get { return returnDefaultOutputPropertiesForGroupObject; }
            set
            {
                if (!returnDefaultOutputPropertiesForGroupObject && value)
                    numberOfSetParameters++;
                returnDefaultOutputPropertiesForGroupObject = value;
            }
        }

        /// <summary>
        /// The alias has a non-ASCII character in its second-last position, so typing it with a
        /// plain "c" does not bind.
        /// </summary>
        [Alias("dopfño")]
        [Parameter]
        public SwitchParameter DefaultOutputPropertiesForComputerObject
        {
            // The getter and setter use the computer-object flag, whatever alias was used to bind
            // the switch.
            get { return returnDefaultOutputPropertiesForComputerObject; }
            set
            {
                if (!returnDefaultOutputPropertiesForComputerObject && value)
                    numberOfSetParameters++;
                // Stored after the test, as in the other setters.
                returnDefaultOutputPropertiesForComputerObject = value;
            }
        }

        /// <summary>
        /// Same counting rule; a call with only -dopfao writes the default output properties for a
        /// general directory object.
        /// </summary>
        [Alias("dopfao")]
        [Parameter]
        public SwitchParameter DefaultOutputPropertiesForAdObject
        {
            get { return returnDefaultOutputPropertiesForAdObject; }
            set
            {
                if (!returnDefaultOutputPropertiesForAdObject && value)
                    numberOfSetParameters++;
                returnDefaultOutputPropertiesForAdObject = value;
            }
        }

        /// <summary>
        /// Last switch and last branch of the chain; a call with only -dopfpso writes the password
        /// settings object's defaults.
        /// </summary>
        [Alias("dopfpso")]
        [Parameter]
        public SwitchParameter DefaultOutputPropertiesForPasswordSettingsObject
        {
            get { return returnDefaultOutputPropertiesForPasswordSettingsObject; }
            set
            {
                if (!returnDefaultOutputPropertiesForPasswordSettingsObject && value)
                    numberOfSetParameters++;
                // Storing the value last keeps the off-to-on test working when this switch is
                // bound twice.
                returnDefaultOutputPropertiesForPasswordSettingsObject = value;
            }
        }

        #endregion

        #region ProcessRecord

        /// <summary>
        /// Each matched setting is passed to WriteObject without the enumerate flag, so a
        /// collection value reaches the pipeline as one object and is not split into items.
        /// </summary>
        protected override void  ProcessRecord()
        {
            // Zero or more than one switch is an error: for example -dps -dsl gives a count of 2
            // and throws before any output.
            if (numberOfSetParameters == 0 || numberOfSetParameters > 1)
            { CommonExceptionHelpers.ThrowExactlyOneParameterMustBeSpecified(); }
            // The order of this chain matters only if the count check is bypassed; with exactly
            // one switch set, only one branch can match.
            if (returnDefaultExcludedProperties)
                WriteObject(SnapinSettings.DefaultExcludedProperties);
            else if (returnDefaultPropertiesExcludedFromNonBaseSearch)
                WriteObject(SnapinSettings.DefaultPropertiesExcludedFromNonBaseSearch);
            else if (returnInteger8AttributesThatContainDateTimes)
                WriteObject(SnapinSettings.Integer8AttributesThatContainDateTimes);
            else if (returnInteger8AttributesThatContainNegativeTimeSpans)
                WriteObject(SnapinSettings.Integer8AttributesThatContainNegativeTimeSpans);

            else if (returnDefaultPageSize)
                WriteObject(SnapinSettings.DefaultPageSize);
            else if (returnDefaultSizeLimit)
                WriteObject(SnapinSettings.DefaultSizeLimit);
            else if (returnDefaultSearchScope)
                WriteObject(SnapinSettings.DefaultSearchScope);
            else if (returnDefaultWildcardMode)
                WriteObject(SnapinSettings.DefaultWildcardMode);

            else if (returnDefaultOutputPropertiesForUserObject)
                WriteObject(SnapinSettings.DefaultOutputPropertiesForUserObject);
            else if (returnDefaultOutputPropertiesForGroupObject)
                WriteObject(SnapinSettings.DefaultOutputPropertiesForGroupObject);
            else if (returnDefaultOutputPropertiesForComputerObject)
                WriteObject(SnapinSettings.DefaultOutputPropertiesForComputerObject);
            else if (returnDefaultOutputPropertiesForAdObject)
                WriteObject(SnapinSettings.DefaultOutputPropertiesForAdObject);
            else if (returnDefaultOutputPropertiesForPasswordSettingsObject)
                WriteObject(SnapinSettings.DefaultOutputPropertiesForPasswordSettingsObject);
        }

        #endregion
    }
}
