namespace SybeTixServer
{
    using System.Reflection;
    using System.Resources;
    using System.Globalization;
    using System.ComponentModel;

    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class NotLocalizable
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal NotLocalizable()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("SybeTixServer.NotLocalizable", typeof(NotLocalizable).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string LdapSyntaxFilterSpecialSymbols
        {
            get {
                return ResourceManager.GetString("LdapSyntaxFilterSpecialSymbols", resourceCulture);
            }
        }
    }
}
