/*
 * Unity component exposing a single public parameterless method named SetSiblingUI.
 */
using UnityEngine;

public class StopPanel : MonoBehaviour {

	public void SetSiblingUI(){

	}
}
