using System;

namespace SybeTixServer
{
    /// <summary>
    /// Defines control types defining the behavior of ARS during a connection session.
    /// </summary>
    public static class ArsControlType
    {
        #region Public constants

        /// <summary>
        /// Specifies whether ARS will have to execute the check&amp;fix utility for account-related
        /// attributes of a newly created user or inetorgperson account.
        /// </summary>
        public const string CheckAndFix = "4";

        /// <summary>
        /// Specifies whether ARS will have to check host computer accounts for compliance
        /// with the domain security policy.
        /// </summary>
        public const string CheckPolicyCompliance = "5";

        /// <summary>
        /// Specifies whether ARS will have to process foreign security principals in specified DNS
        /// domain.
        /// </summary>
        public const string ForeignDomain = "6";

        /// <summary>
        /// Specifies whether ARS will have to process Global
        /// Catalog data in specified DNS domain.
        /// </summary>
        public const string GCServerDomain = "7";

        /// <summary>
        /// Specifies whether ARS will have to avoid querying directory service on every
        /// object operation, but use internal cache instead.
        /// </summary>
        public const string BypassDirectoryRequest = "8";

        /// <summary>
        /// Specifies whether ARS will have to confirm object operations with the client or not.
        /// </summary>
        public const string SilentMode = "9";
        
        /// <summary>
        /// Specifies whether ARS will have to delete objects in specified subtree.
        /// </summary>
        public const string DeleteSubtree = "10";
        
        /// <summary>
        /// Specifies DN of the object which ARS will have to delete.
        /// </summary>
        public const string ObjectDN = "11";

        /// <summary>
        /// Specifies which directory server to connect to.
        /// </summary>
        public const string LdapServer = "13";

        /// <summary>
        /// Specifies whether to filter search results to remove those objects which
        /// the client is not authorized to see.
        /// </summary>
        public const string FilterSearchResults = "16";

        /// <summary>
        /// Specifies the user name used to access ARS database.
        /// </summary>
        public const string DbLogin = "33";

        /// <summary>
        /// Specifies the password used to access ARS database.
        /// </summary>
        public const string DbPassword = "34";

        /// <summary>
        /// Specifies the authentication mode used to access ARS database.
        /// </summary>
        public const string DbAuthenticationMode = "35";

        /// <summary>
        /// Specifies whether ARS will have to cleanup distributed database subscribers.
        /// </summary>
        public const string CleanupSubscriber = "36";

        /// <summary>
        /// This is an ARS internal use control, which must be never used.
        /// </summary>
        public const string SourceObjectDN = "38";

        /// <summary>
        /// This is an ARS internal use control, which must be never used.
        /// </summary>
        public const string InternalARSControl_homeMDB = "41";
        
        /// <summary>
        /// This is an ARS internal use control, which must be never used.
        /// </summary>
        public const string CachedManagedUnitDN = "42";
        
        /// <summary>
        /// Specifies that textual heavy attributes of the retrieved objects need not be truncated,
        /// and that multi-valued heavy attributes need not be summarized.
        /// </summary>
        public const string GetHeavyAttributes = "43";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_ExplicitCredsPublisher = "70";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_AuthenticationModePublisher = "71";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_LoginPublisher = "72";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_PasswordPublisher = "73";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_ExplicitCredsSubscriber = "74";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_AuthenticationModeSubscriber = "75";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_LoginSubscriber = "76";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_PasswordSubscriber = "77";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_ExplicitCredsMergeAgentOnSub = "78";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_AuthModeMergeAgentOnSub = "79";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_LoginMergeAgentOnSub = "80";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_PasswordMergeAgentOnSub = "81";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_ExplicitCredsMergeAgentOnPub = "82";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_AuthModeMergeAgentOnPub = "83";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_LoginMergeAgentOnPub = "84";

        /// <summary>
        /// Please do not use the control.
        /// </summary>
        public const string Db_PasswordMergeAgentOnPub = "85";

        #endregion Public constants

        #region Public static methods

        /// <summary>
        /// Returns a control type corresponding to a specified control name.
        /// </summary>
        /// <param name="typeName">
        /// The control name.
        /// </param>
        /// <returns>
        /// The control type corresponding to <paramref name="typeName"/>.
        /// </returns>
        public static int GetIDFromName(string typeName)
        {
            // Only some of the listed codes are mapped; any other string, null included, throws
            // ArgumentException with the name as its message.
            if (typeName == CheckAndFix)
                return 4;
            if (typeName == CheckPolicyCompliance)
                return 5;
            if (typeName == ForeignDomain)
                return 6;
            if (typeName == BypassDirectoryRequest)
                return 8;
            if (typeName == SilentMode)
                return 9;
            if (typeName == DeleteSubtree)
                return 10;
            if (typeName == ObjectDN)
                return 11;
            if (typeName == FilterSearchResults)
                return 16;
            if (typeName == CleanupSubscriber)
                return 36;
            if (typeName == SourceObjectDN)
                return 38;
            if (typeName == InternalARSControl_homeMDB)
                return 41;
            if (typeName == CachedManagedUnitDN)
                return 42;
            if (typeName == GetHeavyAttributes)
                return 43;
            // The returned number equals the numeric text of the matched constant, so a new
            // mapping must keep the two in step.
            throw new ArgumentException(typeName);
        }

        #endregion Public static methods
    }
}
