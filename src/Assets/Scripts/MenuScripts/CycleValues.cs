/*
 * Rotates textField through values, showing the next string every 45 Update calls and going back
 * to the first string after the last.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class CycleValues : MonoBehaviour
{
	public TextMeshProUGUI textField;
	public string[] values;
	private int frameCount;
	private int valueIndex;
	
	private void Update() {
		frameCount++;
		if(frameCount == 45) {
			valueIndex++;
			if(valueIndex == values.Length) {
				valueIndex = 0;
			}
			textField.text = values[valueIndex];
			frameCount = 0;
		}
	}
}
