using UnityEngine;

public class GameFinishTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			Debug.Log("OnTriggerEnter");
			// Any object tagged Player wins, so each entry raises the win event again; the
			// controller's guard handles repeats.
			GameModel.OnGameWinInvoke();
		}
	}
}
