/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
internal sealed class StronglyTypedResources {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    internal StronglyTypedResources() {
    }
    
    /// <summary>
    ///   Returns the cached ResourceManager instance used by this class.
    /// </summary>
    internal static global::System.Resources.ResourceManager GetResourceManager() {
        // Lazy creation without a lock, so two threads may each build a manager; either one serves
        // the same lookups.
        if (object.ReferenceEquals(resourceMan, null)) {
            // The base name must match the embedded resource name, or every lookup fails at run
            // time.
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RSSWinApp.Properties.Resources", typeof(StronglyTypedResources).Assembly);
            resourceMan = temp;
        }
        return resourceMan;
    }
    
    internal static global::System.Globalization.CultureInfo GetResourceCulture() {
        // Null means lookups use the current thread's CurrentUICulture.
        return resourceCulture;
    }
    
    /// <summary>
    ///   Overrides the current thread's CurrentUICulture property for all
    ///   resource lookups using this strongly typed resource class.
    /// </summary>
    internal static void SetResourceCulture(global::System.Globalization.CultureInfo value) {
        resourceCulture = value;
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static global::System.Drawing.Bitmap GetLockSmallBitmap() {
        // Returns null if "locksmall" is absent; a resource of another type makes the cast throw.
        object obj = GetResourceManager().GetObject("locksmall", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
    
    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    internal static global::System.Drawing.Bitmap GetRSSWinBitmap() {
        // Returns null if "RSSWin" is absent; a resource of another type makes the cast throw.
        object obj = GetResourceManager().GetObject("RSSWin", resourceCulture);
        return ((global::System.Drawing.Bitmap)(obj));
    }
}
