/*
 * Base PowerShell cmdlet that gives derived cmdlets two separate parameter collections, each
 * created along with the cmdlet instance.
 */
using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    public class ParameterizedCmdlet : PSCmdlet
    {
        private readonly ParameterCollection _parameters = new ParameterCollection();
        /// <summary>
        /// Both fields are readonly, so derived cmdlets can change what a collection holds but can
        /// never swap in a new one.
        /// </summary>
        private readonly ParameterCollection _record = new ParameterCollection();

        #region Attributes

        protected ParameterCollection Parameters
        {
            get
            {
                return _parameters;
            }
        }

        protected ParameterCollection Record
        {
            get
            {
                return _record;
            }
        }

        #endregion
    }
}
