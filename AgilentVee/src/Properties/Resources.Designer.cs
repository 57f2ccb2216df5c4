using System.Globalization;
using System.Resources;

namespace Agilent.Vee.Properties {
/// <summary>The strongly typed access to Resources.resx.</summary>
internal static class Resources {

    static private ResourceManager s_resourceManager;

    static internal ResourceManager ResourceManager {
        get {
            if (s_resourceManager == null) {
                s_resourceManager = new ResourceManager("Agilent.Vee.Properties.Resources", typeof(Resources).Assembly);
            }
            return s_resourceManager;
        }
    }

    static internal CultureInfo Culture { get; set; }

    /// <summary>The security error dialog's title; {0} is the product.</summary>
    static internal string SecurityExDialogTitle_Fmt1 {
        get { return ResourceManager.GetString("SecurityExDialogTitle_Fmt1", Culture); }
    }

    /// <summary>The security error dialog's text; {0} is the product, {1} the message.</summary>
    static internal string SecurityExDialogBody_Fmt2 {
        get { return ResourceManager.GetString("SecurityExDialogBody_Fmt2", Culture); }
    }

    /// <summary>The unexpected error dialog's title; {0} is the product.</summary>
    static internal string UnhandledExDialogTitle_Fmt1 {
        get { return ResourceManager.GetString("UnhandledExDialogTitle_Fmt1", Culture); }
    }

    /// <summary>The unexpected error dialog's text; {0} is the product, {1} the date, {2} the time, {3} the error.</summary>
    static internal string UnhandledExDialogBody_Fmt4 {
        get { return ResourceManager.GetString("UnhandledExDialogBody_Fmt4", Culture); }
    }
}
}
