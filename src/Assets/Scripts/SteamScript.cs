/*
 * Pauses the game while the Steam overlay is open: OnEnable registers an overlay callback only if
 * SteamManager is initialized, and OnDisable unregisters it. Opening the overlay hides DisableThis
 * and sets timeScale to 0; closing restores timeScale to 1 but leaves DisableThis inactive.
 */
using UnityEngine;

using Steamworks;

public class SteamScript : MonoBehaviour {

	protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
	
	public GameObject DisableThis;
	
	// Use this for initialization
	void Start () {

	}

	void OnEnable() {
		
		if (SteamManager.Initialized) {
			
			m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
			
		}
	}

	void OnDisable() {
		if (m_GameOverlayActivated != null) {
			m_GameOverlayActivated.Unregister();
		}
	}

	private void OnGameOverlayActivated(GameOverlayActivated_t pCallback) {
		
		if (SteamManager.Initialized) {
			
			if (pCallback.m_bActive != 0) {
				
				Debug.Log("Overlay has been activated");

				if (DisableThis != null) {
					
					DisableThis.SetActive(false);
					
				}
				
				Time.timeScale = 0f;

			}else {
				
				Debug.Log("Overlay has been closed");
				Time.timeScale = 1f;
				
			}
		}
	}
	
}
