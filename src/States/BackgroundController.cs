/*
 * Hides this object's Image when the player singleton reports it was initialized during this
 * session, and shows it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using Gameplay.Player;

namespace Gameplay.States {
	public class BackgroundController : MonoBehaviour {
		
		private void Awake()
		{
			if(MonoBehaviourSingleton<Gameplay.Player.Player>.get.initializedDuringThisSession) {
				GetComponent<Image>().enabled = false;
			}
			else {
				GetComponent<Image>().enabled = true;
			}
		}
	}
}
