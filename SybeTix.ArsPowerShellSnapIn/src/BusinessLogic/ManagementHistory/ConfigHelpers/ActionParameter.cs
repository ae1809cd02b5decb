/*
 * Name and value pair that the constructor sets once and that nothing outside the class can
 * change.
 */
namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.ManagementHistory.ConfigHelpers
{
    public class ActionParameter
    {
        public ActionParameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public string Value { get; private set; }
    }
}
