/*
 * An ArsException for a rejected attribute value. It keeps the attribute name and the validation
 * text in read-only properties and joins them into the message, so ("mail", "Too long.") gives
 * "Invalid attribute value: mail. Too long."
 */
namespace SybeTix.ArsPowerShellSnapIn.Common
{
    public class ArsInvalidAttributeException : ArsException
    {
        #region fields

        private string _attributeName;
        private string _validationMessage;

        #endregion

        #region properties

        public string AttributeName
        {
            get { return _attributeName; }
        }

        public string ValidationMessage
        {
            get { return _validationMessage; }
        }

        #endregion

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="attributeName">The name of the invalid property.</param>
        /// <param name="validationMessage">The message.</param>
        public ArsInvalidAttributeException(string attributeName, string validationMessage) :
            base(string.Format("Invalid attribute value: {0}. {1}", attributeName, validationMessage), null)
        {
            _attributeName = attributeName;
            _validationMessage = validationMessage;
        }
    }
}
