using System.Diagnostics;

namespace SybeTixServer
{
    /// <summary>
    /// Provides support for evaluating LDAP filters.
    /// </summary>
    public abstract class LdapFilterEvaluator
    {
        /// <summary>
        /// Initializes a new instance of the <b>LdapFilterEvaluator</b> class.
        /// </summary>
        protected LdapFilterEvaluator()
        {
        }

        /// <summary>
        /// Evaluates a filter recursively.
        /// </summary>
        /// <param name="filter">An LDAP filter.</param>
        /// <param name="context">A context object to pass to methods.</param>
        protected virtual LdapFilterResult EvaluateSubfilter(LdapFilter filter, object context)
        {
            // The recursive calls go through this virtual method, so an override can intercept
            // whole subtrees as well as leaves.
            switch (filter.Operator)
            {
                // False wins at once and skips the remaining children. Otherwise any Undefined
                // makes the result Undefined: True with Undefined gives Undefined, while Undefined
                // with False gives False. An And with no children is True.
                case LdapFilterOperator.And:
                    bool hasUndefined = false;
                    foreach (LdapFilter f in filter.Subfilters)
                    {
                        LdapFilterResult r = EvaluateSubfilter(f, context);
                        if (r == LdapFilterResult.False)
                            return LdapFilterResult.False;
                        if (r == LdapFilterResult.Undefined)
                            hasUndefined = true;
                    }
                    if (! hasUndefined)
                        return LdapFilterResult.True;
                    return LdapFilterResult.Undefined;
                // This mirrors And: True wins at once, and an Or with no children is False.
                case LdapFilterOperator.Or:
                    bool hasUndefined2 = false;
                    foreach (LdapFilter f in filter.Subfilters)
                    {
                        LdapFilterResult r = EvaluateSubfilter(f, context);
                        if (r == LdapFilterResult.True)
                            return LdapFilterResult.True;
                        if (r == LdapFilterResult.Undefined)
                            hasUndefined2 = true;
                    }
                    if (! hasUndefined2)
                        return LdapFilterResult.False;
                    return LdapFilterResult.Undefined;
                case LdapFilterOperator.Not:
                    {
                        LdapFilterResult r = EvaluateSubfilter(filter.Subfilters[0], context);
                        if (r == LdapFilterResult.True)
                            return LdapFilterResult.False;
                        if (r == LdapFilterResult.False)
                            return LdapFilterResult.True;
                        // Undefined stays Undefined under negation; only True and False are
                        // swapped.
                        return r;
                    }
                case LdapFilterOperator.Substrings:
                    // Substring tests receive the parsed substrings, which may be null for a
                    // filter created with null. Every other leaf receives the raw, still-escaped
                    // value text.
                    return EvaluateSubstrings(filter.Name, filter.Substrings, context);
                case LdapFilterOperator.ApproximateMatch:
                    return EvaluateApproximateMatch(filter.Name, filter.Value, context);
                case LdapFilterOperator.EqualityMatch:
                    return EvaluateEqualityMatch(filter.Name, filter.Value, context);
                case LdapFilterOperator.ExtensibleMatch:
                    return EvaluateExtensibleMatch(filter.Name, filter.Value, context);
                case LdapFilterOperator.GreaterOrEqual:
                    return EvaluateGreaterOrEqual(filter.Name, filter.Value, context);
                case LdapFilterOperator.LessOrEqual:
                    return EvaluateLessOrEqual(filter.Name, filter.Value, context);
                case LdapFilterOperator.Present:
                    return EvaluatePresent(filter.Name, context);
            }

            // An operator value outside the handled set is traced and treated as Undefined instead
            // of throwing.
            Trace.TraceError("Invalid filter operator");
            return LdapFilterResult.Undefined;
        }

        /// <summary>
        /// Returns a result for an "approximate match" filter.
        /// </summary>
        /// <param name="name">
        /// A property of the interest.
        /// </param>
        /// <param name="filter">
        /// A filter expression.
        /// </param>
        /// <param name="context">
        /// A context object that contains any
        /// additional information needed to compose a result.
        /// </param>
        /// <returns>
        /// <b>Undefined</b>; override the method to specify another value
        /// to return.
        /// </returns>
        protected virtual LdapFilterResult EvaluateApproximateMatch(string name, string filter, object context)
        {
            // The default leaves the result Undefined, which lets a surrounding And or Or decide
            // through its other children.
            return LdapFilterResult.Undefined;
        }

        /// <summary>
        /// Returns a result for an "equality match" filter.
        /// </summary>
        /// <param name="name">
        /// A property of the interest.
        /// </param>
        /// <param name="filter">
        /// A filter expression.
        /// </param>
        /// <param name="context">
        /// A context object that contains any
        /// additional information needed to compose a result.
        /// </param>
        /// <returns>
        /// <b>Undefined</b>; override the method to specify another value
        /// to return.
        /// </returns>
        protected virtual LdapFilterResult EvaluateEqualityMatch(string name, string filter, object context)
        {
            return LdapFilterResult.Undefined;
        }

        /// <summary>
        /// Returns a result for an "extensible match" filter.
        /// </summary>
        /// <param name="name">
        /// A property of the interest.
        /// </param>
        /// <param name="filter">
        /// A filter expression.
        /// </param>
        /// <param name="context">
        /// A context object that contains any
        /// additional information needed to compose a result.
        /// </param>
        /// <returns>
        /// <b>Undefined</b>; override the method to specify another value
        /// to return.
        /// </returns>
        protected virtual LdapFilterResult EvaluateExtensibleMatch(string name, string filter, object context)
        {
            return LdapFilterResult.Undefined;
        }

        /// <summary>
        /// Returns a result for a "greater or equal" filter.
        /// </summary>
        /// <param name="name">
        /// A property of the interest.
        /// </param>
        /// <param name="filter">
        /// A filter expression.
        /// </param>
        /// <param name="context">
        /// A context object that contains any
        /// additional information needed to compose a result.
        /// </param>
        /// <returns>
        /// <b>Undefined</b>; override the method to specify another value
        /// to return.
        /// </returns>
        protected virtual LdapFilterResult EvaluateGreaterOrEqual(string name, string filter, object context)
        {
            return LdapFilterResult.Undefined;
        }

        /// <summary>
        /// Returns a result for a "less or equal" filter.
        /// </summary>
        /// <param name="name">
        /// A property of the interest.
        /// </param>
        /// <param name="filter">
        /// A filter expression.
        /// </param>
        /// <param name="context">
        /// A context object that contains any
        /// additional information needed to compose a result.
        /// </param>
        /// <returns>
        /// <b>Undefined</b>; override the method to specify another value
        /// to return.
        /// </returns>
        protected virtual LdapFilterResult EvaluateLessOrEqual(string name, string filter, object context)
        {
            return LdapFilterResult.Undefined;
        }

        /// <summary>
        /// Returns a result for an "present" filter.
        /// </summary>
        /// <param name="name">
        /// A property of the interest.
        /// </param>
        /// <param name="context">
        /// A context object that contains any
        /// additional information needed to compose a result.
        /// </param>
        /// <returns>
        /// <b>Undefined</b>; override the method to specify another value
        /// to return.
        /// </returns>
        protected virtual LdapFilterResult EvaluatePresent(string name, object context)
        {
            // The name is passed exactly as written in the filter, with no case folding, so
            // overrides must handle case themselves.
            return LdapFilterResult.Undefined;
        }

        /// <summary>
        /// Returns a result for a "substring" filter.
        /// </summary>
        /// <param name="name">
        /// A property of the interest.
        /// </param>
        /// <param name="filter">
        /// A filter expression.
        /// </param>
        /// <param name="context">
        /// A context object that contains any
        /// additional information needed to compose a result.
        /// </param>
        /// <returns>
        /// <b>Undefined</b>; override the method to specify another value
        /// to return.
        /// </returns>
        protected virtual LdapFilterResult EvaluateSubstrings(string name, LdapSubstrings filter, object context)
        {
            return LdapFilterResult.Undefined;
        }
    }


}
