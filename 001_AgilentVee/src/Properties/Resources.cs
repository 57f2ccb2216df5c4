using System;

namespace Agilent.Vee.Properties {
internal static class Resources {
    static internal string SecurityExDialogTitle_Fmt1 { get { throw new NotImplementedException("issue 3"); } }
    static internal string SecurityExDialogBody_Fmt2 { get { throw new NotImplementedException("issue 3"); } }
    static internal string UnhandledExDialogTitle_Fmt1 { get { throw new NotImplementedException("issue 3"); } }
    static internal string UnhandledExDialogBody_Fmt4 { get { throw new NotImplementedException("issue 3"); } }
}
}
