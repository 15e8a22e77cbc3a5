namespace Autoupdate.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute ("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute ()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute ()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute ("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources () {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals (resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager ("Autoupdate.Properties.Resources", typeof (Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The form's background image, a blank placeholder.
        /// </summary>
        internal static global::System.Drawing.Bitmap config1 {
            get {
                return ((global::System.Drawing.Bitmap) (ResourceManager.GetObject ("config1")));
            }
        }
    }
}
