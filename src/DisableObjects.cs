/*
 * Hides every renderer under a chosen object while something stays in this trigger, and shows them
 * again on exit.
 */
using UnityEngine;

public class DisableObjects : MonoBehaviour 
{
	public GameObject theObject;
	private Renderer[] renders;
	void Start ()
	{
		// Collected once at start, so renderers added later are not toggled.
		Component[] components = theObject.transform.GetComponentsInChildren(typeof(Renderer));
		renders = new Renderer[components.Length];
		for (int i=0;i<components.Length;i++)
		{
			renders[i] = components[i] as Renderer;
		}
		if (renders == null)
			renders = new Renderer[0];
	}
	void OnTriggerEnter ()
	{
		foreach (Renderer r in renders)
        {
			r.enabled = false;
		}
	}
	void  OnTriggerExit (){
		foreach (Renderer r in renders){
			r.enabled = true;
		}
	}
}
