/*
 * Draws a text box on every GUI pass showing the Mono used and heap sizes and the total allocated
 * and reserved memory, in KB with percentages.
 */
using UnityEngine;

public class MemoryCheck : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	private void OnGUI() {
		var mono = UnityEngine.Profiler.GetMonoUsedSize();
		var monoHeap = UnityEngine.Profiler.GetMonoHeapSize();
		var total = UnityEngine.Profiler.GetTotalAllocatedMemory();
		var totalReserved = UnityEngine.Profiler.GetTotalReservedMemory();
		
		// The KB values use integer division while the percentages use doubles: 3 MB used of a 4
		// MB heap reads 3072/4096 kb(75.0%).
		string str = string.Format(
			"mono:{0}/{1} kb({2:f1}%)\n" +
			"total:{3}/{4} kb({5:f1}%)\n",
			mono / 1024, monoHeap / 1024, 100.0 * mono / monoHeap,
			total / 1024, totalReserved / 1024, 100.0 * total / totalReserved);
		
		GUI.TextArea (new Rect (10f, 10f, 360f, 100f), str);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
