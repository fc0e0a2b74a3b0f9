/*
 * A Unity component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class AndroidFiksuProvider : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
