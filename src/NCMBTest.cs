using System.Collections.Generic;
using UnityEngine;
using NCMB;

/*  概要:
 *    - 他のスクリプトから呼べるように public で定義
 *    - この関数を呼ぶとDB検索が走る
 *    - データが有れば、Debug.Log でデータをログに吐き出す
 *    - データが無かった場合は、新規データを作成し、save を行う
 */

public class NCMBTest : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void pressNCMBTest(){
		// “TestClass” クラスに対してQueryのインスタンスを作成
		NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("TestClass");		
		
		// query.whereEqualTo (キー, 値) によって検索条件の指定
		// 今回は message の値が "Hello, Tarou!"のものを検索する
		query.WhereEqualTo ("message", "Hello, Tarou!");
		
		// query.findAsync (コールバック)で検索を行い、指定された条件でのデータストアクラスからオブジェクトのリストを取得
		query.FindAsync ((List<NCMBObject> objectList ,NCMBException e) => {
			if(objectList.Count != 0){
				// 検索条件が有れば、Log に message の値を吐き出す
				NCMBObject obj = objectList[0];
				Debug.Log("message : "+ obj["message"]);	
			} else{
				// 検索条件が無ければ 新規データを作成し save() する
				NCMBObject obj = new NCMBObject("TestClass");
				obj["message"] = "Hello, NCMB!";
				obj.SaveAsync();
			}
		});
		
	}
	
	
}
