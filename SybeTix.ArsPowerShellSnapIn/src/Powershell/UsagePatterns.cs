namespace SybeTix.ArsPowerShellSnapIn
{
    /// <summary>
    /// The parts of cmdlet names that the cmdlet attributes build from: the prefix and the nouns.
    /// </summary>
    public static class UsagePatterns
    {
        public const string CommandPrefix = GlobalConstants.AdCmdletsShortPrefix;

        public static class Object
        {
            public const string User = CommonNouns.User;
            public const string AttributeValue = CommonNouns.AttributeValue;
        }
    }
}
