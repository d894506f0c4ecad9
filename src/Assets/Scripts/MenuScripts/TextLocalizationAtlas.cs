/*
 * Sets a text field to one of five strings by language index. It follows
 * MenuController.onLanguageChange and applies the saved language in Start. A static helper turns a
 * language tag into that index.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class TextLocalizationAtlas : MonoBehaviour
{
	public string englishUS;
	public string englishUK;
	public string french;
	public string russian;
	public string german;
	public TMP_Text textField;
	
	private void Awake() {
		MenuController.onLanguageChange += this.languageChangeHandler;
	}
	
	private void Start() {
		languageChangeHandler(GameOptionsManager.getLanguage());
	}
	
	public void languageChangeHandler(int language) {
		if(language == 0) {
			textField.text = englishUS;
		}
		
		if(language == 1) {
			textField.text = englishUK;
		}
		
		if(language == 2) {
			textField.text = french;
		}
		
		if(language == 3) {
			textField.text = russian;
		}
		
		if(language == 4) {
			textField.text = german;
		}
	}
	
	private void OnDestroy() {
		MenuController.onLanguageChange -= this.languageChangeHandler;
	}
	
	/// <summary>
	/// Matching is exact and case-sensitive: fr and fr-CA both give 2, while en-us or de-DE fall to
	/// the default of 0.
	/// </summary>
	public static int getLanguageOptionFromIETFCode(string ietfCode) {
		switch(ietfCode) {
			case "en-US":
				return 0;
			case "en-GB":
				return 1;
			case "fr":
				return 2;
			case "fr-CA":
				return 2;
			case "ru":
				return 3;
			case "de":
				return 4;
			default:
				return 0;
		}
	}
}
