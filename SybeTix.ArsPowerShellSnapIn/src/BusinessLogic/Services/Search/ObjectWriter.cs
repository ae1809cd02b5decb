/*
 * Sends search results and attribute names to the PowerShell host. WriteObjects loads each
 * object's properties, converts the object to a PSObject and writes it. WritePropertyNames writes
 * each output attribute name as a plain string.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services.Search
{
    using System.Management.Automation;

    public class ObjectWriter : IObjectWriter
    {
        private readonly IOutputServices _outputServices;
        private readonly IHostServices _hostServices;
        private readonly IOutputAttributes _outputAttributes;

        public ObjectWriter(
            IOutputAttributes outputAttributes,
            IOutputServices outputServices,
            IHostServices hostServices)
        {
            _outputServices = outputServices;
            _hostServices = hostServices;
            _outputAttributes = outputAttributes;
        }

        public void WriteObjects(IObjectSequence objects)
        {
            foreach (IObjectCache objectCache in objects)
            {
                // Each object is loaded, converted and written before the next one is read, so
                // output begins before the whole sequence has been consumed.
                _outputServices.LoadProperties(objectCache);
                PSObject psObject = _outputServices.GetPSObject(objectCache);
                _hostServices.WriteObject(psObject);
            }
        }

        public void WritePropertyNames()
        {
            foreach (string outputProperty in _outputAttributes.IncludeAttributes)
            {
                _hostServices.WriteObject(outputProperty);
            }
        }    
    }
}
