// Stand-in for the AppTracker ad service: loads and shows no ad; RaiseMediaFinished is for tests only (skips destroyed listeners).
public static class AppTrackerAndroid {
	public static event System.Action<bool> onMediaFinishedEvent;
	public static void loadModule(string placement) { }
	public static void loadModuleToCache(string placement) { }
	public static void RaiseMediaFinished(bool viewCompleted) {
		foreach (System.Action<bool> h in onMediaFinishedEvent?.GetInvocationList() ?? new System.Delegate[0])
			if (!(h.Target is UnityEngine.Object o) || o) h(viewCompleted);
	}
}
