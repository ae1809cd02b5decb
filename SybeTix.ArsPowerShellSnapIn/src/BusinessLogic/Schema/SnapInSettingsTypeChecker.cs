using System;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    /// <summary>
    /// Decides whether an attribute contains dates or time intervals by consulting the snap-in settings. To identify an attribute as containing dates or time intervals use
    /// Set-QADPSSnapinSettings cmdlet. 
    /// </summary>
    public class SnapInSettingsTypeChecker: IAttributeTypeChecker
    {
        /// <summary>
        /// Name matching ignores case, and the result is false when the setting has never been set.
        /// </summary>
        public bool IsDateTime(string attributeName)
        {
            if (SnapinSettings.Integer8AttributesThatContainDateTimesAreSet)
                foreach (string integer8Attribute in SnapinSettings.Integer8AttributesThatContainDateTimes)
                    if (string.Equals(integer8Attribute, attributeName, StringComparison.InvariantCultureIgnoreCase))
                        return true;
            
            return false;
        }

        public bool IsNegativeTimestamp(string attributeName)
        {
            // Same rule as IsDateTime, but checking the negative time-span list.
            if (SnapinSettings.Integer8AttributesThatContainNegativeTimeSpansAreSet)
                foreach (string integer8Attribute in SnapinSettings.Integer8AttributesThatContainNegativeTimeSpans)
                    if (string.Equals(integer8Attribute, attributeName, StringComparison.InvariantCultureIgnoreCase))
                        return true;

            return false;
        } 
    }
}
