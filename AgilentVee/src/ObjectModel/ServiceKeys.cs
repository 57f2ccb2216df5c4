/*
 * Each key serves only as a Type for ServiceManager, whose dictionary maps it to one object, and
 * registering again under the same key replaces that object. Since the keys declare nothing, the
 * object a lookup returns must be cast to a service contract before use.
 */
namespace Agilent.Vee.ObjectModel {
// Keys under which the services are registered with the ServiceManager.
internal interface SApplication { }
internal interface SStatusBar { }
internal interface SWindowManager { }
internal interface SCommandBarManager { }
internal interface SOutputWindow { }
internal interface SDebugger { }
internal interface SHttpServer { }
internal interface STrackSelection { }
internal interface SUserSettings { }
internal interface SColorCodingSettings { }
internal interface SCallStackWindow { }
internal interface SMruFiles { }
internal interface SMruBuiltInDotNetControls { }
internal interface SMruDotNetControls { }
internal interface SMruActiveXControls { }
internal interface SModalBehavior { }
}
