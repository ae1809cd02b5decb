/*
 * Provides two ways to list the objects a target manages. Both run a direct attribute-scope query
 * over the target's managedObjects attribute. The ARS variant also sends controls built from the
 * ownership parameters, while the AD variant sends none and ignores the parameters. Each variant
 * defines value equality over its injected collaborators, so two enumerators built from the same
 * dependencies compare equal and produce the same hash.
 */
using System.Collections.Generic;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Parameters;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetManagedObjects
{
    internal class AdManagedObjectEnumerator : IManagedObjectEnumerator
    {
        private readonly IAttributeScopeQuery2 asqSearcher;

        public AdManagedObjectEnumerator(IAttributeScopeQuery2 asqSearcher)
        {
            this.asqSearcher = asqSearcher;
        }

        public IEnumerable<IObjectCache> EnumerateObjects(string targetDN, IParameterCollection parameters, IDirectorySearchConfig config)
        {
            // Passes null, not an empty list, as the controls, and the parameters argument is
            // unused here.
            return asqSearcher.SearchDirect(config, targetDN, "managedObjects", null);
        }

        public bool Equals(AdManagedObjectEnumerator obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(obj.asqSearcher, asqSearcher);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Uses an exact type comparison instead of is, so an instance of a derived type never
            // compares equal to this one.
            if (obj.GetType() != typeof (AdManagedObjectEnumerator)) return false;
            return Equals((AdManagedObjectEnumerator) obj);
        }

        /// <summary>
        /// Hashes only the searcher, which matches the single field compared in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return asqSearcher.GetHashCode();
        }
    }

    internal class ArsManagedObjectEnumerator : IManagedObjectEnumerator
    {
        private readonly IAttributeScopeQuery2 asqSearcher;
        private readonly IGetManagedObjectControlBuilder controlBuilder;

        public ArsManagedObjectEnumerator(IAttributeScopeQuery2 asqSearcher, IGetManagedObjectControlBuilder controlBuilder)
        {
            this.asqSearcher = asqSearcher;
            this.controlBuilder = controlBuilder;
        }

        public IEnumerable<IObjectCache> EnumerateObjects(string targetDN, IParameterCollection parameters, IDirectorySearchConfig config)
        {
            // The controls are rebuilt from each call's parameters, so the current record's
            // ownership switches decide which controls are sent.
            var controls = controlBuilder.GetControls(parameters);
            return asqSearcher.SearchDirect(config, targetDN, "managedObjects", controls);
        }

        public bool Equals(ArsManagedObjectEnumerator obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(obj.asqSearcher, asqSearcher) && Equals(obj.controlBuilder, controlBuilder);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != typeof(ArsManagedObjectEnumerator)) return false;
            return Equals((ArsManagedObjectEnumerator)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // With searcher hash 1 and builder hash 2 the result is 397^2 = 399; with the two
                // hashes swapped it is 794^1 = 795, so the field order matters. The unchecked
                // block lets the multiplication wrap instead of throwing.
                return (asqSearcher.GetHashCode() * 397) ^ controlBuilder.GetHashCode();
            }
        }
    }
}
