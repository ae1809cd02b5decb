/*
 * Base for cmdlet services that edit an object's proxy addresses one pipeline record at a time.
 * PreProcess registers the command with a shared tracker. ProcessRecord loads the current
 * addresses from the config service, lets the subclass change them, and then either saves them or
 * passes them on. Only the command that the tracker reports as last writes the input object and
 * saves after confirmation. Earlier commands emit a wrapper of the pending changes instead.
 * PostProcess does nothing.
 */
using System.Linq;
using System.Text;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;
using SybeTix.ArsPowerShellSnapIn.Powershell;
using SybeTix.ArsPowerShellSnapIn.UI;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
    internal abstract class ProxyAddressBaseService : ICommandService
    {
        private readonly IProxyAddressesTracker tracker;
        private readonly IHostServices host;
        private readonly IProxyAddressConfigService config;


        public ProxyAddressBaseService(IProxyAddressesTracker tracker, IHostServices host,
                                       IProxyAddressConfigService config)
        {
            this.tracker = tracker;
            this.config = config;
            this.host = host;
        }


        #region ICommandService Members

        IParameterCollection ICommandService.PreProcess(IParameterCollection parameters)
        {
            // Registers this command with the tracker that ProcessRecord later queries through
            // IsLastCommand. The new empty collection returned here carries no state.
            tracker.RegisterCommand();
            return new ParameterCollection();
        }


        IParameterCollection ICommandService.ProcessRecord(IParameterCollection parameters,
                                                           IParameterCollection record,
                                                           IParameterCollection state)
        {
            // Per-record values are combined with the command's parameters, so the config service
            // and the subclass both work from one collection.
            var p = parameters.Merge(record);

            var current = config.GetCurrentProxyAddresses(p);
            config.GetReplacePatterns(p);

            current = ModifyProxyAddresses(current, p);

            // The last command writes the input object, asks for confirmation with a
            // before-and-after listing, and saves only if confirmed. The object is written before
            // the save, so it is output even when the user declines or the save fails. A
            // ProxyAddressException is reported as a non-terminating error tied to that object.
            if (tracker.IsLastCommand())
            {
                host.WriteObject(current.InputObject);
                try
                {
                    if (host.ShouldProcess(GetWarningMessage(current)))
                        current.Save();
                }
                catch (ProxyAddressException e)
                {
                    host.WriteError(e, e.Message, current.InputObject);
                }
            }
            else
            {
                // The pending changes are written to the pipeline wrapped in
                // ProxyAddressChangesUI, without saving.
                host.WriteObject(new ProxyAddressChangesUI(current));
            }

            return state;
        }


        void ICommandService.PostProcess(IParameterCollection parameters, IParameterCollection state)
        {
        }

        #endregion


        protected IProxyAddressConfigService Config
        {
            get { return config; }
        }


        /// <summary>
        /// Subclasses apply their own edit to the loaded addresses and return the changes object
        /// that ProcessRecord then outputs or saves.
        /// </summary>
        protected abstract IProxyAddressChanges ModifyProxyAddresses(IProxyAddressChanges current,
                                                                     IParameterCollection parameters);


        private string GetWarningMessage(IProxyAddressChanges current)
        {
            // Joins each address's RawValue with line breaks, putting a break only before the
            // second and later entries, or uses <Empty> when there are none. Example: two
            // addresses give two lines with no trailing break.
            string initial = !current.InitialAddresses.Any()
                                 ? "<Empty>"
                                 : current.InitialAddresses.Select(addr => addr.RawValue).Aggregate(new StringBuilder(),
                                                                                                     (sb, addr) =>
                                                                                                         sb.Length == 0
                                                                                                             ? sb.Append(
                                                                                                                 addr)
                                                                                                             : sb.
                                                                                                                 AppendLine
                                                                                                                 ().
                                                                                                                 Append(
                                                                                                                     addr))
                                       .ToString();

            string final = !current.CurrentAddresses.Any()
                               ? "<Empty>"
                               : current.CurrentAddresses.Select(addr => addr.RawValue).Aggregate(new StringBuilder(),
                                                                                                  (sb, addr) =>
                                                                                                      sb.Length == 0
                                                                                                          ? sb.Append(addr)
                                                                                                          : sb.
                                                                                                              AppendLine
                                                                                                              ().Append
                                                                                                              (addr)).
                                     ToString();

            // The initial list fills the first placeholder of the resource string, and the final
            // list fills the second.
            return string.Format(StringTable.WarningChangeProxyAddresses, initial, final);
        }
    }
}
