/*
 * Swaps a sprite to match the chosen language. It listens to MenuController.onLanguageChange from
 * Awake to OnDestroy and applies the saved language in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ImageLocalizationAtlas : MonoBehaviour
{
	public Sprite englishUS;
	public Sprite englishUK;
	public Sprite french;
	public Sprite russian;
	public Sprite german;
	public SpriteRenderer image;
	
	private void Awake() {
		MenuController.onLanguageChange += this.languageChangeHandler;
	}
	
	private void Start() {
		// Reads GameOptionsManager, so Initialize has to have run first.
		languageChangeHandler(GameOptionsManager.getLanguage());
	}
	
	public void languageChangeHandler(int language) {
		// Indices 0 to 4 each pick a sprite; any other value leaves the current sprite in place.
		if(language == 0) {
			image.sprite = englishUS;
		}
		
		if(language == 1) {
			image.sprite = englishUK;
		}
		
		if(language == 2) {
			image.sprite = french;
		}
		
		if(language == 3) {
			image.sprite = russian;
		}
		
		if(language == 4) {
			image.sprite = german;
		}
	}
	
	private void OnDestroy() {
		MenuController.onLanguageChange -= this.languageChangeHandler;
	}
}
