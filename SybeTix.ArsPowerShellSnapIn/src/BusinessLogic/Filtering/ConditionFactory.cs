/*
 * Creates filter conditions, either fluently from the static Attribute entry point or through
 * instance methods that also hand the LDAP filter operations to OR conditions.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory.Ldap;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Filtering
{
    public class ConditionFactory : IConditionFactory
    {
        /// <summary>
        /// One shared instance, so ConditionCollection.Set can recognise and skip it by reference
        /// comparison.
        /// </summary>
        private static readonly ICondition _empty = new EmptyCondition();

        private readonly ILdapFilterOperations ldapOperations;

        public static ISetCondition Attribute(string attributeName)
        {
            return new PartialCondition(attributeName);
        }

        public static ICondition Empty
        {
            get
            {
                return _empty;
            }
        }

        public ConditionFactory(ILdapFilterOperations ldapOperations)
        {
            this.ldapOperations = ldapOperations;
        }

        /// <summary>
        /// Creates a new equality condition
        /// </summary>
        /// <param name="attribute"> Attribute name </param>
        /// <param name="value"> Attribute value </param>
        public ICondition CreateEqualityCondition(string attribute, object value)
        {
            return new EqualityCondition(attribute, value);
        }

        /// <summary>
        /// The parameters arrive as greater-then, lesser-then, but the RangeCondition constructor
        /// takes the lesser bound first, hence the swapped order at the call.
        /// </summary>
        public ICondition CreateRangeCondition(string attribute, string greaterThen, string lesserThen)
        {
            return new RangeCondition(attribute, lesserThen, greaterThen);
        }

        /// <summary>
        /// Only OR conditions need the injected ldapOperations; equality and range conditions are
        /// built without it.
        /// </summary>
        public ICondition CreateOrCondition(string attribute, IEnumerable<ICondition> conditions)
        {
            return new OrCondition(ldapOperations, attribute, conditions);
        }
    }
}
