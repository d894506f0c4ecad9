/*
 * Places particle systems that follow the player and switches their emission on and off. Start
 * finds the four colored wall-slide systems and the ground system, gives each colored one its
 * material and silences them all. Update keeps this object at the player's position plus
 * transformOffset on every frame. startWallSlideEmission picks the system for an edge color and
 * turns it on, stopWallSlideEmission turns off the last one picked, and groundLandTrigger gives a
 * short landing burst.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerParticleEmitter : MonoBehaviour {
	/// <summary>
	/// Added to the player position every frame; the wall-slide methods overwrite it.
	/// </summary>
	Vector3 transformOffset = new Vector3(0,0,-5);
	GameObject playerObject;
	GameObject currentWallSlideGO;
	GameObject wallSlideGO;
	GameObject wallSlideBlueGO;
	GameObject wallSlideGreenGO;
	GameObject wallSlideRedGO;
	GameObject wallSlideYellowGO;
	ParticleSystem wallSlideParticles;
	GameObject groundLandGO;
	ParticleSystem groundLandParticles;

	bool followPlayer = false;

	// Use this for initialization
	void Start () {
        playerObject = GameObject.FindGameObjectWithTag("Player");

        wallSlideBlueGO = GameObject.Find("WallSlideParticlesBlue");
        wallSlideBlueGO.GetComponent<Renderer>().material = _GC.blueParticle;
        wallSlideParticles = wallSlideBlueGO.GetComponent<ParticleSystem>();
        ParticleSystem.EmissionModule partsEmission = wallSlideParticles.emission;
        partsEmission.rateOverTime = new ParticleSystem.MinMaxCurve(0);
        wallSlideGreenGO = GameObject.Find("WallSlideParticlesGreen");
        wallSlideGreenGO.GetComponent<Renderer>().material = _GC.greenParticle;
        wallSlideParticles = wallSlideGreenGO.GetComponent<ParticleSystem>();
        partsEmission = wallSlideParticles.emission;
        partsEmission.rateOverTime = new ParticleSystem.MinMaxCurve(0);
        wallSlideRedGO = GameObject.Find("WallSlideParticlesRed");
        wallSlideRedGO.GetComponent<Renderer>().material = _GC.redParticle;
        wallSlideParticles = wallSlideRedGO.GetComponent<ParticleSystem>();
        partsEmission = wallSlideParticles.emission;
        partsEmission.rateOverTime = new ParticleSystem.MinMaxCurve(0);
        wallSlideYellowGO = GameObject.Find("WallSlideParticlesYellow");
        wallSlideYellowGO.GetComponent<Renderer>().material = _GC.yellowParticle;
        // After Start, wallSlideParticles points at the yellow system, so a stop before any start
        // silences yellow.
        wallSlideParticles = wallSlideYellowGO.GetComponent<ParticleSystem>();
        partsEmission = wallSlideParticles.emission;
        partsEmission.rateOverTime = new ParticleSystem.MinMaxCurve(0);

        groundLandGO = GameObject.Find("GroundParticles");
        groundLandParticles = groundLandGO.GetComponent<ParticleSystem>();
        ParticleSystem.EmissionModule groundLandPartsEmission = groundLandParticles.emission;
        groundLandPartsEmission.rateOverTime = new ParticleSystem.MinMaxCurve(0);
	}

	// Update is called once per frame
	void Update () {
		transform.position = playerObject.transform.position + transformOffset;
	}

    //GROUND RUN SLIDE PARTICLES CONTROL
    public void startWallSlideEmission(Vector3 position, string edgeColor){
        // position acts as an offset from the player, since Update adds the player's position; the
        // +5 on z is applied on top.
        transformOffset = position + new Vector3(0,0,5);
        switch (edgeColor)
        {
        case "red":
            wallSlideParticles = wallSlideRedGO.GetComponent<ParticleSystem>();
            break;
        case "blue":
            wallSlideParticles = wallSlideBlueGO.GetComponent<ParticleSystem>();
            break;
        case "green":
            wallSlideParticles = wallSlideGreenGO.GetComponent<ParticleSystem>();
            break;
        case "yellow":
            wallSlideParticles = wallSlideYellowGO.GetComponent<ParticleSystem>();
            break;
        default:
            // Unknown colors, gray included, fall back to the red system.
            wallSlideParticles = wallSlideRedGO.GetComponent<ParticleSystem>();
            break;
        }

		// EmissionModule is a view onto the particle system, so setting the rate through this copy
		// changes the live system.
		ParticleSystem.EmissionModule partsEmission = wallSlideParticles.emission;
		partsEmission.rateOverTime = new ParticleSystem.MinMaxCurve(100);
	}

    public void stopWallSlideEmission(){
        transformOffset = new Vector3(0,0,5);
		ParticleSystem.EmissionModule partsEmission = wallSlideParticles.emission;
		partsEmission.rateOverTime = new ParticleSystem.MinMaxCurve(0);
	}

    //GROUND LAND PARTICLES CONTROL
	public IEnumerator groundLandTrigger(float xVel, string edgeColor){
		ParticleSystem.EmissionModule partsEmission = groundLandParticles.emission;
        
        partsEmission.rateOverTime = new ParticleSystem.MinMaxCurve(300f);
        groundLandParticles.GetComponent<Renderer>().material = getMaterialFromString(edgeColor);
        ParticleSystem.MainModule mainMod = groundLandParticles.main;
		mainMod.startSpeed = xVel*3;
		for(int i=0;i<3;i++){
			yield return new WaitForFixedUpdate();
		}
		partsEmission.rateOverTime = new ParticleSystem.MinMaxCurve(5);
	}

    /// <summary>
    /// Affects only the ground system; wall-slide emission is left as it is.
    /// </summary>
    public void stopParticles(){
        ParticleSystem.EmissionModule partsEmission = groundLandParticles.emission;
        partsEmission.rateOverTime = new ParticleSystem.MinMaxCurve(0);
    }

    Material getMaterialFromString(string s){
        switch (s)
        {
        case "red":
            return _GC.redParticle;
        case "blue":
            return _GC.blueParticle;
        case "green":
            return _GC.greenParticle;
        case "yellow":
            return _GC.yellowParticle;
        default:
            // Any other string, gray included, gets the gray material.
            return _GC.grayParticle;
        }
    }
}
