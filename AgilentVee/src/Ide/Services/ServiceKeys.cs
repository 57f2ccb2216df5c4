namespace Agilent.Vee.Ide.Services {
// Keys under which the internal services are registered with the ServiceManager.
internal interface SFOBInternal { }
internal interface SFindResultsInternal { }
internal interface SWatchWindowInternal { }
internal interface SPropertiesWindowInternal { }
internal interface SDockableMiniMapInternal { }
internal interface SInstrumentManagerInternal { }
internal interface SProfilerInternal { }
internal interface SMruWindowsInternal { }
}
