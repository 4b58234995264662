using UnityEngine;

public class MoviePlay : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void pressPlayMovie(){
		Handheld.PlayFullScreenMovie(Application.persistentDataPath + "/waterfall-free-video2.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
	}
}
