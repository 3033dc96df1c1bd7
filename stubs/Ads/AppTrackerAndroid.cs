// Stand-in for the AppTracker ad service: loads and shows no ad.
public static class AppTrackerAndroid {
	public static event System.Action<bool> onMediaFinishedEvent;
	public static void loadModule(string placement) { }
	public static void loadModuleToCache(string placement) { }
}
