/*
 * Sets the render queue of this object's material and of each direct child's material to rQueue,
 * which is 4000 unless changed in the Inspector, so they sort after lower queues. If this object
 * has no Renderer, its children are left untouched too.
 */
using UnityEngine;

// 親子の情報でマテリアルを設定する

public class RenderFrontThanNGUI : MonoBehaviour
{
	[SerializeField] private int	rQueue = 4000;

	void Start()
	{
		//自分のマテリアルを設定する
		if(GetComponent<Renderer> () == null) return;//レンダラーを持っていない場合処理を行わない
		GetComponent<Renderer> ().material.renderQueue = rQueue;

		//子オブジェクトのマテリアルを設定する
		Transform objParent = this.transform;
		// Only direct children are visited, not grandchildren.
		for (int i = 0; i < objParent.childCount; i++) {
			if(objParent.GetChild(i).gameObject.GetComponent<Renderer>() == null) continue;
			objParent.GetChild(i).gameObject.GetComponent<Renderer>().material.renderQueue = rQueue;
		}


	}
}
