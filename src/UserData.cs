using System;
using UnityEngine;

/// <summary>
/// アルバムステータス
/// </summary>
[Serializable()]
public class Album
{
	public string name;				// 表示用文字

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Album()
	{
		// Starts empty rather than null, so a new record serializes with a string value.
		name = string.Empty;
	}
}

/// <summary>
/// スタンドステータス
/// </summary>
[Serializable()]
public class Stand
{
	public string name;				// 名前
	public string path;				// パス

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Stand()
	{
		name = string.Empty;
		path = string.Empty;
	}
}

/// <summary>
/// ビジターステータス
/// </summary>
[Serializable()]
public class Visitor
{
	public string name;				// 表示用文字
	/// <summary>
	/// Range 1 to 5; new visitors start at 5.
	/// </summary>
	public int frequency;			// 出現頻度(1～5)


	public int pt;					// ポイント
	public int visitorItem;			// おもちゃのために必要なアイテムの種類

	public int[] stillID;			// 静止絵番号
	public int[] stillCondition;	// 静止絵条件


	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Visitor()
	{
		name = string.Empty;
		frequency = 5;
		pt = 0;
		visitorItem = 0;
		// Both arrays are created with 8 entries, all 0.
		stillID = new int[8] ;
		stillCondition = new int[8];
		for(int i=0; i<8; i++)
		{
			stillID[i] = 0;
			stillCondition[i] = 0;
		}
	}
}

/// <summary>
/// モノ情報
/// </summary>
[Serializable]
public class Furniture
{
	public int					sortNo;			// ソート順
	public string				name;			// 表示名
	public string				text;			// 説明文
	public int					power;			// 変化量
	public int					point;			// 追加ポイント
	public int					price;			// 値段
	public string[]				comment;		// 細かい名前
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public Furniture()
	{
		sortNo = 0;
		name = string.Empty;
		text = string.Empty;
		power = 0;
		price = 0;
		point = 0;
		// Always two entries, each empty instead of null.
		comment = new string[2];
		for(int i=0; i<2; i++)
		{
			comment[i] = string.Empty;
		}
	}
}


/// <summary>
/// 訪問者アイテム情報
/// </summary>
[Serializable]
public class VisitItem
{
	public int					sortNo;				// ソート順
	public string				name;				// 表示名
	public int					durationCount;		// 訪問回数
	public int					specialTarget;		// 特殊対象
	public int					specialValue;		// 上記の具体値
	public int					power;				// 変化量
	public int					price;				// 値段
	public int					notForSale;			// 売却不可
	public string[]				comment;			// 細かい名前
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public VisitItem()
	{
		sortNo = 0;
		name = string.Empty;
		// Defaults are 10 visits, power 100 and notForSale 1.
		durationCount = 10;
		specialTarget = 0;
		specialValue = 0;
		power = 100;
		price = 0;
		notForSale = 1;
		comment = new string[2];
		for(int i=0; i<2; i++)
		{
			comment[i] = string.Empty;
		}
	}
}
