using System;

namespace Agilent.Vee.Ide {
/// <summary>The kinds of program the runtime can be started as.</summary>
internal static class Flavor {
    internal const int VeeRunOnly = 0;
}

/// <summary>Creates the main window and the services, and runs the program.</summary>
internal class AppController {
    static internal AppController CreateController(int flavor) { throw new NotImplementedException("issue 3"); }
    internal int Run(int flavor, string[] args) { throw new NotImplementedException("issue 3"); }
}
}
