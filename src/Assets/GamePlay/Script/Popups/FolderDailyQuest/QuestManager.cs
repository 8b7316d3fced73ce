/*
 * A MonoBehaviour whose Start and Update bodies are empty.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour {
	
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
