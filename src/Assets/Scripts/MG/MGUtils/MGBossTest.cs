using UnityEngine;
using UnityEngine.SceneManagement;

public class MGBossTest : MonoBehaviour {

	// Use this for initialization
    void Awake()
    {
        // Immediately swaps this scene for "Buffer".
        SceneManager.LoadScene("Buffer");
    }
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
