namespace Agilent.Vee.Ide {
/// <summary>The kinds of program the runtime can be started as.</summary>
internal static class Flavor {
    internal const int VeeRunOnly = 0;
}
}
