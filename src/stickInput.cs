/*
 * Logs "Pressed" to the console whenever a pointer goes down on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class stickInput : MonoBehaviour,IPointerDownHandler {
	public void OnPointerDown(PointerEventData ped){
		print ("Pressed");
	}


}
