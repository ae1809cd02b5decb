/*
 * Serializes string attribute values so that several can share one comma-separated string, and
 * splits such a string back into values. A value containing a comma or apostrophe is wrapped in
 * apostrophes, with its inner apostrophes doubled. Deserialize undoes this quoting while it
 * splits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Schema
{
    public class ArsStringSyntax : ArsAttributeSyntax
    {
        public ArsStringSyntax(string name)
            : base(name)
        {
        }

        protected override object ConvertValueToUserFriendlyForm(string name, object value)
        {
            return value;
        }

        protected override string SerializeValue(object value)
        {
            string val = value as string;

            if(val == null)
                return null;

            // For example, "a,b" becomes "'a,b'" and "O'Neil" becomes "'O''Neil'"; text with
            // neither character is returned as is.
            if (val.IndexOf(',') != -1 || val.IndexOf('\'') != -1)
            {
                //string contains a delimiter or quote so escape any quote characters
                val = val.Replace("'", "''");

                //quote the entire string
                val = "'" + val + "'"; 
            }

            return val;
        }

        public override object Deserialize(string attributeValue)
        {
            if (attributeValue == null)
            {
                return null;
            }
            bool inQuotes = false;
            StringBuilder valueBuilder = new StringBuilder();
            System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();

            /*
             * NOTE: Powershell converts ['abc,def','123'] to "abc,def,123" when passed to a parameter of type string[] so
             * a string of that form cannot be deserialized back into [abc,def] and [123]. It will become [abc], [def], [123]
             * */
            for(int i = 0; i < attributeValue.Length; i++)
            {
                char c = attributeValue[i];

                switch(c)
                {          
                    case '\'':
                        inQuotes = !inQuotes;
                        // A quote that closes and another that reopens back to back mean a doubled
                        // apostrophe: in "'O''Neil'" the second of the pair reopens quoting and is
                        // kept, giving O'Neil. A lone apostrophe is dropped and only toggles
                        // quoting.
                        if(inQuotes && i > 0 && '\'' == attributeValue[i - 1])
                        {
                            //This is an escaped quote character
                            valueBuilder.Append(c);
                        }
                        break;
                    case ',':
                        if(inQuotes)
                            valueBuilder.Append(c);
                        else
                        {
                            parts.Add(valueBuilder.ToString());
                            valueBuilder.Length = 0;
                        }
                        break;                 
                    default:
                        valueBuilder.Append(c);
                        break;
                }
            }

            // A trailing empty segment is dropped, so "a," gives "a", while ",a" still gives an
            // empty first value.
            if(valueBuilder.Length != 0)
                parts.Add(valueBuilder.ToString());

            // Callers get an empty string for no values, a string for one value, and a string
            // array for several; for example, "'a,b',c" yields {"a,b","c"}.
            switch(parts.Count)
            {
                case 0:
                    return "";
                case 1:
                    return parts[0];
                default:
                    return parts.ToArray();
            }          
        }
    }
}
