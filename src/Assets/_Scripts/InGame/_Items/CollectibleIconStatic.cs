/*
 * Animates a collectible icon. Start gives the Visual child a random tilt and spin rate, and
 * FixedUpdate applies that spin each physics step. destroyObject plays the pickup effect: it
 * removes six quads, bursts two particle systems, shrinks both glows and finally destroys the
 * object. Start must have run first, since it finds the children used later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectibleIconStatic : MonoBehaviour
{
    private Vector3 rotationVelocity;
    private GameObject visualGO, collectGlow, collectGlowRotate;

    // Start is called before the first frame update
    private void Start()
    {
        visualGO = transform.Find("Visual").gameObject;
        collectGlow = visualGO.transform.Find("collectGlow").gameObject;
        collectGlowRotate = visualGO.transform.Find("collectGlowRotate").gameObject;
        visualGO.transform.Rotate(new Vector3(UnityEngine.Random.Range(0f, 45f),
                                              UnityEngine.Random.Range(0f, 45f),
                                              UnityEngine.Random.Range(0f, 45f)));
        // Spin is in degrees per physics step, from 0.01 to 0.25 on each axis.
        rotationVelocity = new Vector3(UnityEngine.Random.Range(0.01f, 0.25f),
                                       UnityEngine.Random.Range(0.01f, 0.25f),
                                       UnityEngine.Random.Range(0.01f, 0.25f));
    }

    private void FixedUpdate()
    {
        visualGO.transform.Rotate(rotationVelocity);
        // Unity treats a destroyed object as false here, so the spinning stops once destroyAnim
        // removes this glow.
        if (collectGlowRotate)
        {
            collectGlowRotate.transform.eulerAngles += new Vector3(0f, 0f, -0.3f);
        }
    }

    public void destroyObject()
    {
        collectGlow.transform.localScale = new Vector3(4f, 4f, 1f);
        collectGlowRotate.transform.localScale = new Vector3(4f, 4f, 1f);
        Destroy(childNamed("Quad"));
        Destroy(childNamed("Quad (1)"));
        Destroy(childNamed("Quad (2)"));
        Destroy(childNamed("Quad (3)"));
        Destroy(childNamed("Quad (4)"));
        Destroy(childNamed("Quad (5)"));

        StartCoroutine("destroyAnim");
    }

    private GameObject childNamed(string childName)
    {
        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            if (child.name == childName)
                return child.gameObject;
        }
        return null;
    }

    private IEnumerator destroyAnim()
    {
        var particleSystems = transform.GetComponentsInChildren<ParticleSystem>();
        // Takes the first two particle systems found in the hierarchy, in that order, as the
        // collectGlow and kaTing emitters.
        var collectGlowEmission = particleSystems[0].emission;
        var kaTingEmission = particleSystems[1].emission;
        // Emission modules act on the live system, so writing rateOverTime here changes emission
        // directly.
        collectGlowEmission.rateOverTime = new ParticleSystem.MinMaxCurve(300);
        kaTingEmission.rateOverTime = new ParticleSystem.MinMaxCurve(300);

        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForFixedUpdate();
        }
        collectGlowEmission.rateOverTime = new ParticleSystem.MinMaxCurve(0);
        kaTingEmission.rateOverTime = new ParticleSystem.MinMaxCurve(0);


        // From the scale of 4 set in destroyObject, shrinking by 0.05 per step takes about 76
        // fixed steps.
        while (collectGlow.transform.localScale.x > 0.2f)
        {
            float scale = collectGlow.transform.localScale.x - 0.05f;
            collectGlow.transform.localScale = new Vector3(scale, scale, 1f);
            collectGlowRotate.transform.localScale = new Vector3(scale, scale, 1f);
            yield return new WaitForFixedUpdate();
        }
        Destroy(collectGlow);
        Destroy(collectGlowRotate);

        // Remaining children, including the particle systems, stay 5 more seconds before the whole
        // object is removed.
        yield return new WaitForSeconds(5f);
        Destroy(gameObject);
    }
}
