using System.Management.Automation;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic;
using SybeTix.ArsPowerShellSnapIn.Data;

namespace SybeTix.ArsPowerShellSnapIn.Powershell.Cmdlets
{
    /// <summary>
    /// Base class for access template link control.
    /// </summary>
    public class SetATLinkBaseCmdlet : SetObjectBaseCmdlet
    {
        #region Parameters
        /// <summary>
        /// Defines whether the access template link is applied to an object itself, or its descendant objects that are inside the scope of effect, or both.
        /// </summary>
        [Parameter]
        [Alias("LinkFlags")]
        public ATLinkFlags AppliedTo
        {
            // The link settings go into the shared Parameters and apply to every object that comes
            // through the pipeline.
            set
            {
                Parameters.Set(ParameterId.LinkFlags, value);
            }
        }

        /// <summary>
        /// Defines whether the access permissions defined by the access template link are synchronized to Active Directory.
        /// </summary>
        [Parameter]
        [Alias("SynchronizedWithAD")]
        public bool SynchronizedToAD
        {
            // The parameter is named SynchronizedToAD but is stored under SynchronizedWithAD,
            // which is also its alias.
            set
            {
                Parameters.Set(ParameterId.SynchronizedWithAD, value);
            }
        }

        /// <summary>
        /// Specifies whether the access template link is disabled.
        /// </summary>
        [Parameter]
        public SwitchParameter Disabled
        {
            set
            {
                Parameters.Set(ParameterId.LinkDisabled, value);
            }
        }
        #endregion
    }
}
