/*
 * Turns XML control elements into immutable control records. ControlInfoBuilder chooses the
 * encrypted or the plain values array according to the control's Encrypted flag. It keeps only the
 * first entry's XmlValue, or null when that array is null or empty. ControlInfoListBuilder maps
 * each element of an array through that builder in order.
 */
using System;
using SybeTixServer.XmlObjects;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory
{
    public class ControlInfo : IControlInfo
    {
        public ControlInfo(string id, string source, string value, Boolean encrypted)
        {
            this.id = id;
            this.source = source;
            this.value = value;
            this.encrypted = encrypted;
        }
        
        public string ID
        {
            get { return id; }
        }

        public string Source
        {
            get { return source; }
        }

        public string Value
        {
            get { return value; }
        }

        public Boolean Encrypted
        {
            get { return encrypted; }
        }

        private readonly string id;
        private readonly string source;
        private readonly string value;
        private readonly Boolean encrypted;
    }

    public class ControlInfoBuilder : IControlInfoBuilder
    {
        public IControlInfo CreateControlInfo(XmlArsControl control)
        {
            string id = control.ID;
            string source = control.Source;
            bool encrypted = control.Encrypted;
            // With Encrypted true, only EncryptedValues is read and Values is ignored even if set;
            // with false, the reverse.
            XmlArsAttributeValue[] controlValues = encrypted ? control.EncryptedValues : control.Values;
            string value = null;
            if ((controlValues != null) && (controlValues.Length != 0))
            {
                // Further entries are dropped: a control with two values keeps only the first
                // one's XmlValue.
                value = controlValues[0].XmlValue;
            }
            return new ControlInfo(id, source, value, encrypted);
        }
    }

    public class ControlInfoListBuilder : IControlInfoListBuilder
    {
        public ControlInfoListBuilder(IControlInfoBuilder infoBuilder)
        {
            this.infoBuilder = infoBuilder;
        }

        public System.Collections.Generic.IEnumerable<IControlInfo> CreateControlInfoList(XmlArsControl[] xmlControls)
        {
            var result = new System.Collections.Generic.List<IControlInfo>();
            // A null array yields an empty list rather than null, so callers can always enumerate
            // the result.
            if (xmlControls != null)
            {
                foreach (var control in xmlControls)
                {
                    result.Add(infoBuilder.CreateControlInfo(control));
                }
            }
            return result;
        }
        
        private readonly IControlInfoBuilder infoBuilder;
    }
}
