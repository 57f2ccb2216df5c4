namespace Agilent.Vee.ObjectModel {
internal interface ISolution {
    IProject ActiveProject { get; }
}

internal interface IProject {
}

internal interface ICodeProject : IProject {
    ICodeModel CodeModel { get; }
}

internal interface ICodeModel {
    object LocalUserFunctionLibrary { get; }
}

internal interface IVeeObject {
}
}
