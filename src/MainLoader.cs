/*
 * Loads each prefab named in the current map's text list, then sets done.
 */
using UnityEngine; 
using System.Collections.Generic; 
public class MainLoader : MonoBehaviour {
	public List<GameObject> prefabs; 
	public bool done; 
	void Awake() {
		string path = "MapsTXT/"+"map"+Level.GetMap();
		TextAsset asset = (TextAsset)Resources.Load(path);  
		string[] fileList  = asset.text.Split (',');
		// The last split piece is skipped, so "a,b," yields a and b.
		for(int i=0;i<fileList.Length-1;i++)
			prefabs.Add((GameObject)Resources.Load("Prefabs/"+fileList[i]));
		done=true;
	}
}
