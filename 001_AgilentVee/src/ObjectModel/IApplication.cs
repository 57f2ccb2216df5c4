namespace Agilent.Vee.ObjectModel {
internal interface IApplication {
    bool BatchMode { get; }
    ISolution Solution { get; }
}
}
