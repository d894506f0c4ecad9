/*
 * Gives a title logo two quarter turns, 0.25 s apart, every 7.5 s, easing its z angle toward a
 * target on each physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoBoxFlip : MonoBehaviour
{
    private float targetRotation;
    private float rotationSmoothing;
	
	// Start is called before the first frame update
	void Start()
    {
		StartCoroutine("LogoAnimation");
    }

    private void FixedUpdate()
    {
		transform.eulerAngles = new Vector3(0, 0f, Mathf.SmoothDamp(transform.eulerAngles.z, targetRotation, ref rotationSmoothing, 0.05f));
    }

    private IEnumerator LogoAnimation()
	{

		while (true)
		{
			yield return new WaitForSeconds(7.5f);
			rotateSprite();
			yield return new WaitForSeconds(0.25f);
			rotateSprite();
		}
		
	}

	private void rotateSprite()
	{
		targetRotation -= 90;
		// Read-back angles lie in 0..360, so going from 0 to 270 would ease the long way round;
		// starting at 359.99 makes it a quarter turn.
		if (targetRotation < 0)
		{
			targetRotation += 360;
			transform.eulerAngles = new Vector3(0, 0f, 359.99f);
		}
	}
}
