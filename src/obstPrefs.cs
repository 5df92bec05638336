/*
 * Holds integer obstacle width, padding and offset values, set per instance.
 */
using UnityEngine;


[System.Serializable]
public class obstPrefs : MonoBehaviour {
	
	public int obstWidth;
	public int obstPadding;
	public int obstOffset;
	
	public virtual void Awake () {
	}
	
}
