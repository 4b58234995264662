/*
 * Talks to the game's server. Each public coroutine sends one GET over WWW, yields until it
 * completes, and passes the reply through ReadResult. ReadResult sets result and returns the
 * parsed JSON only when its "result" field is 1. Values from a reply are stored in private fields
 * that the getters read afterwards, so a getter reflects a coroutine only once it has finished.
 * GetContents instead saves a file to persistentDataPath and raises GetContentsFinish whether it
 * succeeds or fails.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/// <summary>
/// The game's client for its own server. Each call is a coroutine over WWW; the answer is JSON
/// with "result" (1 = success) and is kept in private fields for the getters.
/// </summary>
public class Communicate : Singleton<Communicate>
{
	private const string SERVER_URL = "http://203.0.113.1/";
	private const string MOVIE_FILE_NAME = "waterfall-free-video2.mp4";

	/// <summary>
	/// No code in this class clears the flag, so a caller waiting on a second download must reset
	/// it first.
	/// </summary>
	public bool GetContentsFinish = false;

	/// <summary>
	/// Holds 1 or 0 for the most recent call of any coroutine, so a later call overwrites an
	/// earlier outcome.
	/// </summary>
	private int result = 0;
	private string guid = string.Empty;
	private List<string> announceList = new List<string>();
	private string bannerURL = string.Empty;
	private string bannerLink = string.Empty;
	private int openReview = 0;
	private int openResist = 0;

	// 端末登録
	public IEnumerator Resist()
	{
		WWW www = new WWW(SERVER_URL + "resist.php");
		yield return www;
		Dictionary<string, object> json = ReadResult(www);
		if (json == null) {
			yield break;
		}
		guid = GetString(json, "guid");
		// A success reply without a string guid still counts as a failure.
		if (guid == string.Empty) {
			result = 0;
		}
	}

	public IEnumerator Login()
	{
		WWW www = new WWW(SERVER_URL + "login.php?guid=" + WWW.EscapeURL(Singleton<SystemCtrl>.instance.GetGuid()));
		yield return www;
		ReadResult(www);
	}

	// お知らせとバナー
	public IEnumerator Gamehome()
	{
		WWW www = new WWW(SERVER_URL + "gamehome.php?guid=" + WWW.EscapeURL(Singleton<SystemCtrl>.instance.GetGuid()));
		yield return www;
		Dictionary<string, object> json = ReadResult(www);
		if (json == null) {
			yield break;
		}
		// The list is cleared only after a successful reply, so a failure keeps the previous
		// announcements. Non-string entries in "announce" are skipped.
		announceList.Clear();
		List<object> list = json.ContainsKey("announce") ? json["announce"] as List<object> : null;
		if (list != null) {
			foreach (object item in list) {
				if (item is string) {
					announceList.Add((string)item);
				}
			}
		}
		bannerURL = GetString(json, "banner_url");
		bannerLink = GetString(json, "banner_link");
	}

	public IEnumerator SetHaveAlbum(int albumCount)
	{
		WWW www = new WWW(SERVER_URL + "album.php?guid=" + WWW.EscapeURL(Singleton<SystemCtrl>.instance.GetGuid()) + "&count=" + albumCount);
		yield return www;
		ReadResult(www);
	}

	// レビュー・事前登録の受付状態
	public IEnumerator GetPopupOnOff()
	{
		WWW www = new WWW(SERVER_URL + "popup.php");
		yield return www;
		Dictionary<string, object> json = ReadResult(www);
		// Unlike Gamehome, a failed reply resets both flags to 0.
		if (json == null) {
			openReview = 0;
			openResist = 0;
			yield break;
		}
		openReview = GetInt(json, "review");
		openResist = GetInt(json, "resist");
	}

	// url のファイルを persistentDataPath に保存する。失敗しても GetContentsFinish は立てる（ローディングを閉じるため）
	public IEnumerator GetContents(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log("GetContents:" + url + " " + www.error);
			result = 0;
		} else {
			// The file name is everything after the last slash, so ".../movie/a.mp4" is saved as
			// a.mp4. The PlayerPrefs key is the full url.
			string fileName = url.Substring(url.LastIndexOf('/') + 1);
			File.WriteAllBytes(Application.persistentDataPath + "/" + fileName, www.bytes);
			PlayerPrefs.SetInt(url, 1);
			result = 1;
		}
		GetContentsFinish = true;
	}

	public int GetResult()
	{
		return result;
	}

	public string GetGuid()
	{
		return guid;
	}

	public string GetAnnounce(int index)
	{
		if (index < 0 || index >= announceList.Count) {
			return string.Empty;
		}
		return announceList[index];
	}

	public int GetAnnounceListLength()
	{
		return announceList.Count;
	}

	public string GetBannerURL()
	{
		return bannerURL;
	}

	public string GetBannerLink()
	{
		return bannerLink;
	}

	public int GetOpenReview()
	{
		return openReview;
	}

	public int GetOpenResist()
	{
		return openResist;
	}

	public string GetMovieFileName()
	{
		return MOVIE_FILE_NAME;
	}

	// 通信エラー、JSON 不正、result が 1 以外なら result = 0 で null を返す
	private Dictionary<string, object> ReadResult(WWW www)
	{
		// result is cleared first, so each early return leaves it at 0.
		result = 0;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log(www.url + " " + www.error);
			return null;
		}
		Dictionary<string, object> json = Json.Deserialize(www.text) as Dictionary<string, object>;
		// MiniJSON yields whole numbers as long, so "result": 1 passes GetInt. "result": 1.0
		// parses as a double, reads as 0 and fails.
		if (json == null || GetInt(json, "result") != 1) {
			return null;
		}
		result = 1;
		return json;
	}

	private static string GetString(Dictionary<string, object> json, string key)
	{
		object value;
		if (json.TryGetValue(key, out value) && value is string) {
			return (string)value;
		}
		return string.Empty;
	}

	private static int GetInt(Dictionary<string, object> json, string key)
	{
		object value;
		if (json.TryGetValue(key, out value) && value is long) {
			return (int)(long)value;
		}
		return 0;
	}
}
