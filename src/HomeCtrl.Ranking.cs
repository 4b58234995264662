/*
 * Runs SetTapCount for the given type as a coroutine, waits for it to finish, then checks the
 * communication result.
 */
using UnityEngine;
using System.Collections;

public partial class HomeCtrl : MonoBehaviour {
	IEnumerator ShowRanking(string type) {
		Coroutine fc = StartCoroutine(SetTapCount(type));
		// Yielding the Coroutine pauses this method until SetTapCount completes, so the result
		// check below happens after it.
		yield return fc;
		if (Singleton<Communicate>.instance.GetResult() != 1) {
			yield break;
		}
	}
}
