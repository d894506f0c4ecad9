using UnityEngine;

/// <summary>
/// Casts two parallel rays along one of four directions and sizes the beam visuals to the nearer
/// hit. It kills the player when the beam color differs from the player edge it strikes, and pushes
/// the player once when contact starts.
/// </summary>
public class BeamController : MonoBehaviour
{
    public enum BeamColor
    {
        gray,
        red,
        blue,
        yellow,
        green,
        black
    }

    public enum BeamDirection
    {
        up,
        right,
        down,
        left
    }

    //Cleaner way of referencing singletons
    private _GC _GC;
    private _AC _AC;

    //Beam settings
    public BeamColor beamColor;
    public BeamDirection beamDirection;
    string beamColorString;
    public GameObject beamTileBG;
    public GameObject beamObject;
    GameObject beamVisual;
    Vector3 raycastDirection;
    Vector3 raycastOffset;

    //Color blind mode settings
    public GameObject beamColorblindOverlay;
    MeshRenderer beamColorblindOverlayMesh;
    Renderer beamColorblindOverlayRenderer;
    bool colorblindMeshFlip;
    bool colorblindVertical;

    //Beam visual settings
    MeshRenderer beamMesh;
    Material beamMaterial;
    Material particleMaterial;
    WaveController beamScript;

    //Particle settings
    public GameObject beamParticleStart;
    GameObject particleStart;
    public GameObject beamParticleMiddle;
    GameObject particleMid;
    ParticleSystem particleMidParticleSystem;
    public GameObject beamParticleEnd;
    GameObject particleEnd;

    //Beam collision settings
    public LayerMask layerMask;
    bool hittingPlayer;
    GameObject playerObject;
    LevelController levelController;
    public bool beamEnabled = true;
    AudioClip beamSound;
    int beamSoundIndex;

    GameObject tileBG;

    private void Awake()
    {
        //Set singletons
        _GC = _GC.instance;
        _AC = _AC.instance;

        levelController = GameObject.Find("GameController").GetComponent<LevelController>();

        //Declare position and rotation of beam graphics based on beam direction
        Vector3 beamOffset;
        Quaternion rotation;
        Quaternion particleRotation;


        // The case labels must match the BeamDirection names exactly. The default branch copies
        // "up" but leaves both colorblind flags false.
        switch (beamDirection.ToString())
        {
            case "up":
                //Rotate the beam controller so that the turn of the visual is negligible
                transform.Rotate(new Vector3(0, 0, 0));
                //Visual variables
                beamOffset = new Vector3(0, 0.51f, 0);
                // The wave mesh is built along local x, so a 90 degree turn makes it point up.
                // Each case pairs its rotation with its raycastDirection.
                rotation = Quaternion.Euler(0, 0, 90);
                particleRotation = Quaternion.Euler(0, 0, 0); //particles have 90 degree rotation
                //Raycast variables
                raycastDirection = new Vector3(0, 1, 0);
                // The offset is perpendicular to the beam. Rays cast at +0.3 and -0.3 cover the
                // beam's width rather than just its centre line.
                raycastOffset = new Vector3(0.3f, 0, 0);
                //Color blind variables
                colorblindMeshFlip = false;
                colorblindVertical = true;
                break;

            case "right":
                //Rotate the beam controller so that the turn of the visual is negligible
                transform.Rotate(new Vector3(0, 0, 270));
                beamOffset = new Vector3(0.51f, 0, 0);
                rotation = Quaternion.Euler(0, 0, 0);
                particleRotation = Quaternion.Euler(0, 0, 270); //particles have 90 degree rotation
                raycastDirection = new Vector3(1, 0, 0);
                raycastOffset = new Vector3(0, 0.3f, 0);
                colorblindMeshFlip = false;
                colorblindVertical = false;
                break;

            case "down":
                //Rotate the beam controller so that the turn of the visual is negligible
                transform.Rotate(new Vector3(0, 0, 180));
                beamOffset = new Vector3(0, -0.51f, 0);
                rotation = Quaternion.Euler(0, 0, 270);
                particleRotation = Quaternion.Euler(0, 0, 180); //particles have 90 degree rotation
                raycastDirection = new Vector3(0, -1, 0);
                raycastOffset = new Vector3(0.3f, 0, 0);
                colorblindMeshFlip = true;
                colorblindVertical = true;
                break;

            case "left":
                //Rotate the beam controller so that the turn of the visual is negligible
                transform.Rotate(new Vector3(0, 0, 90));
                beamOffset = new Vector3(-0.51f, 0, 0);
                rotation = Quaternion.Euler(0, 0, 180);
                particleRotation = Quaternion.Euler(0, 0, 90); //particles have 90 degree rotation
                raycastDirection = new Vector3(-1, 0, 0);
                raycastOffset = new Vector3(0, 0.3f, 0);
                colorblindMeshFlip = true;
                colorblindVertical = false;
                break;

            default:
                //Rotate the beam controller so that the turn of the visual is negligible
                transform.Rotate(new Vector3(0, 0, 0));
                beamOffset = new Vector3(0, 0.51f, 0);
                rotation = Quaternion.Euler(0, 0, 90);
                particleRotation = Quaternion.Euler(0, 0, 0); //particles have 90 degree rotation
                raycastDirection = new Vector3(0, 1, 0);
                raycastOffset = new Vector3(0.3f, 0, 0);
                break;
        }

        //Spawn beam visual
        beamColorString = beamColor.ToString();
        // Awake creates the beam visual before its components are read and before GCFixedUpdate
        // sizes it.
        beamVisual = Instantiate(beamObject, transform.position + beamOffset, rotation);
        beamVisual.transform.parent = transform;
        beamMesh = beamVisual.GetComponent<MeshRenderer>();
        beamScript = beamVisual.GetComponent<WaveController>();
        beamMesh.enabled = false; //start with beam mesh as deactivated to be overridden in fixed update


        //Spawn particles on beam emitter
        particleStart = Instantiate(beamParticleStart, transform.position + beamOffset - new Vector3(0, 0, 4), particleRotation);
        particleMid = Instantiate(beamParticleMiddle, transform.position, particleRotation);
        particleEnd = Instantiate(beamParticleEnd, transform.position, particleRotation);
        particleStart.transform.parent = transform;
        particleMid.transform.parent = transform;
        particleEnd.transform.parent = transform;

        //Get components for colorblind overlay
        beamColorblindOverlayMesh = beamColorblindOverlay.GetComponent<MeshRenderer>();
        beamColorblindOverlayRenderer = beamColorblindOverlay.GetComponent<Renderer>();

        //Make beam colorblind mode overlay active
        if (_GC && _GC.colorBlindMode)
        {
            beamColorblindOverlayMesh.enabled = true;
        }

        // Gray and black both take the default branch, which uses the black materials and leaves
        // beamSound unassigned.
        switch (beamColorString)
        {
            case "blue":
                beamMaterial = _GC.blueTexture;
                particleMaterial = _GC.blueParticle;
                //Set texture for colorblind overlay
                if (_GC && _GC.colorBlindMode)
                {
                    beamColorblindOverlayMesh.material = _GC.CB_blueTexture;
                }
                beamSound = levelController.blueBeamSFX;
                break;

            case "green":
                beamMaterial = _GC.greenTexture;
                particleMaterial = _GC.greenParticle;
                //Set texture for colorblind overlay
                if (_GC && _GC.colorBlindMode)
                {
                    beamColorblindOverlayMesh.material = _GC.CB_greenTexture;
                }
                beamSound = levelController.greenBeamSFX;
                break;

            case "red":
                beamMaterial = _GC.redTexture;
                particleMaterial = _GC.redParticle;
                //Set texture for colorblind overlay
                if (_GC && _GC.colorBlindMode)
                {
                    beamColorblindOverlayMesh.material = _GC.CB_redTexture;
                }
                beamSound = levelController.redBeamSFX;
                break;

            case "yellow":
                beamMaterial = _GC.yellowTexture;
                particleMaterial = _GC.yellowParticle;
                //Set texture for colorblind overlay
                if (_GC && _GC.colorBlindMode)
                {
                    beamColorblindOverlayMesh.material = _GC.CB_yellowTexture;
                }
                beamSound = levelController.yellowBeamSFX;
                break;

            default:
                beamMaterial = _GC.blackTexture;
                particleMaterial = _GC.blackParticle;
                //Set texture for colorblind overlay
                if (_GC && _GC.colorBlindMode)
                {
                    beamColorblindOverlayMesh.material = _GC.CB_blackTexture;
                }
                break;
        }

        // The +0.1 on z puts the tile background just behind the emitter.
        tileBG = Instantiate(beamTileBG, transform.position + new Vector3(0, 0, .1f), Quaternion.identity);
        tileBG.transform.parent = transform;
        tileBG.GetComponent<MeshRenderer>().material = beamMaterial;

        //Apply material
        beamMesh.material = beamMaterial;

        //Apply particle color
        ParticleSystem systemParticleStart = particleStart.GetComponent<ParticleSystem>();
        systemParticleStart.GetComponent<Renderer>().material = particleMaterial;

        //Offset particles by a random amount, then play them
        systemParticleStart.Simulate(Random.Range(0, 500), true, true);
        systemParticleStart.Play();

        ParticleSystem systemParticleMid = particleMid.GetComponent<ParticleSystem>();
        systemParticleMid.GetComponent<Renderer>().material = particleMaterial;
        systemParticleMid.Simulate(Random.Range(0, 500), true, true);
        systemParticleMid.Play();

        ParticleSystem systemParticleEnd = particleEnd.GetComponent<ParticleSystem>();
        systemParticleEnd.GetComponent<Renderer>().material = particleMaterial;
        systemParticleEnd.Simulate(Random.Range(0, 500), true, true);
        systemParticleEnd.Play();

        // Cached so each step can resize the mid emitter's shape without calling GetComponent
        // again.
        particleMidParticleSystem = particleMid.GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Only acts when beamEnabled is true. While disabled it neither hits nor releases the player,
    /// so DisableBeam has to clear contact itself.
    /// </summary>
    public void GCFixedUpdate()
    {
        if (beamEnabled)
        {
            // x is declared outside the loop so its final count can be checked after the loop.
            int x = 0;
            RaycastHit2D hitInfo = Physics2D.Raycast(beamVisual.transform.position + raycastOffset, (Vector2)raycastDirection,
                200f, layerMask);

            // A recast only gets past a color-changing block if removeCollider takes that block
            // out of the ray's path before the next cast. Otherwise the same block is hit again,
            // up to 20 times.
            for (; x < 20; x++)
            {
                //Shoot a raycast from the beam emitter in the beam's current direction
                hitInfo = Physics2D.Raycast(beamVisual.transform.position + raycastOffset, (Vector2)raycastDirection,
                    200f, layerMask);

                //If the raycast has hit a player or has hit something at a distance of zero, break early
                if (!hitInfo || hitInfo.transform.name == "PlayerObject(Clone)" || hitInfo.transform.name.StartsWith("Enemy", System.StringComparison.Ordinal) || hitInfo.distance == 0)
                    break;

                //hrt = check if the block has the hazard block script
                HazardBlock hrt = hitInfo.transform.GetComponent<HazardBlock>();
                //if the hazard block is not black or gray and its color changing, allow the beam to
                //interact with that blocks collider then make it invincible for a second
                if (hrt != null && hrt.hazardColorString != "gray" && hrt.hazardColorString != "black"
                     && hrt.blockAlpha.a == 0.5f)
                {
                    hrt.StartCoroutine("removeCollider", 1);
                }
                else
                {
                    //If the raycast has hit a block, break early
                    break;
                }
            }

            //Raise an error if raycast hits 10 different blocks, possibly indicating an infinite loop error
            if (x > 10) Debug.LogError(transform.name + " hit1 says: You messed up");

            //Reset value of x
            x = 0;

            //for the hit info 2 - same thing but the raycast pos is the opposite
            RaycastHit2D hit2Info = Physics2D.Raycast(beamVisual.transform.position - raycastOffset, (Vector2)raycastDirection,
                200f, layerMask);

            for (; x < 20; x++)
            {
                //Shoot a raycast from the beam emitter in the beam's current direction with an offset
                hit2Info = Physics2D.Raycast(beamVisual.transform.position - raycastOffset, (Vector2)raycastDirection,
                    200f, layerMask);

                //If the raycast has hit a player or has hit something at a distance of zero, break early
                if (!hit2Info || hit2Info.transform.name == "PlayerObject(Clone)" || hit2Info.transform.name.StartsWith("Enemy", System.StringComparison.Ordinal) || hit2Info.distance == 0)
                    break;

                //rt = check if the block has the hazard block script
                HazardBlock rt = hit2Info.transform.GetComponent<HazardBlock>();
                //if the hazard block is not black or gray and its color changing, allow the beam to
                //interact with that blocks collider then make it invincible for a second
                if (rt != null && rt.hazardColorString != "gray" && rt.hazardColorString != "black"
                     && rt.blockAlpha.a == 0.5f)
                {
                    rt.StartCoroutine("removeCollider", 1);
                }
                else
                {
                    //If the raycast has hit a block, break early
                    break;
                }
            }

            //Raise an error if raycast hits 10 different blocks, possibly indicating an infinite loop error
            if (x > 10) Debug.LogError(transform.name + " hit2 says: You messed up");

            //if the raycast detects any blocks
            if (hitInfo || hit2Info)
            {
                //set the beam size and shape values to the distance of the block
                float distance;
                if (hitInfo.distance < hit2Info.distance)
                    distance = hitInfo.distance;
                else
                    distance = hit2Info.distance;

                beamVisual.GetComponent<MeshRenderer>().enabled = true;
                beamScript.beamLength = distance;
                beamScript.waveFrequency = distance;

                //Beam End Transform
                particleEnd.transform.position = transform.position + (raycastDirection * distance) - new Vector3(0, 0, 4);

                //Color blind mode overlay
                if (_GC && _GC.colorBlindMode)
                {
                    // The overlay is centred at distance/2 + 0.5 along the beam axis. For distance
                    // 4 that gives 2.5 from the emitter and a scale of 4. The texture tiles 4 *
                    // 2.4 = 9.6 times along it.
                    if (colorblindVertical)
                    {
                        beamColorblindOverlay.transform.localScale = new Vector3(0.5f, distance, 1f);
                        beamColorblindOverlay.transform.position = new Vector3(0, ((colorblindMeshFlip ? -1 : 1) * distance / 2) + 0.5f, -0.5f) + transform.position;
                        beamColorblindOverlayRenderer.material.mainTextureScale = new Vector2(1f, distance * 2.4f);
                        // Flipped beams get -2 + 0.5 - 1 = -2.5, which mirrors the unflipped 2.5.
                        if (colorblindMeshFlip)
                        {
                            beamColorblindOverlay.transform.position += new Vector3(0f, -1f, 0f);
                        }
                    }
                    else
                    {
                        beamColorblindOverlay.transform.localScale = new Vector3(0.5f, distance, 1f);
                        beamColorblindOverlay.transform.position = new Vector3(((colorblindMeshFlip ? -1 : 1) * distance / 2) + 0.5f, 0, -0.5f) + transform.position;
                        beamColorblindOverlayRenderer.material.mainTextureScale = new Vector2(1, distance * 2.4f);
                        if (colorblindMeshFlip)
                        {
                            beamColorblindOverlay.transform.position += new Vector3(-1f, 0f, 0f);
                        }
                    }
                }

                //Beam Middle particle emitter
                particleMid.transform.localPosition = new Vector3(0, distance / 2 + .5f, -4);

                ParticleSystem.ShapeModule particleHolder = particleMidParticleSystem.shape;
                // The y scale equals the hit distance, so mid particles span the whole beam.
                particleHolder.scale = new Vector3(.8f, distance, .1f);
            }
            else //else if the raycast detects no blocks hide the beam
            {
                beamVisual.GetComponent<MeshRenderer>().enabled = false;
            }

            //Saves which ray hit and which didn't
            RaycastHit2D hit = hitInfo.distance < hit2Info.distance ? hitInfo : hit2Info;

            //if the beam raycast hits a player, call the playerDie() function while passing the beam color
            if (hit && hit.transform.gameObject.tag == "Player")
            {
                PlayerController tempPlayerObject = hit.transform.gameObject.GetComponent<PlayerController>();

                //if wall sliding increase the size of the beam
                if (tempPlayerObject.GetComponent<Animator>().GetBool("playerLeftWall") ||
                    tempPlayerObject.GetComponent<Animator>().GetBool("playerRightWall"))
                {
                    beamScript.beamLength += 0.1f;
                }

                //if the player managed to wall jump to safety, don't kill them
                if (tempPlayerObject && beamEnabled)
                {
                    //Kill player if hit with wrong color
                    switch (beamDirection.ToString())
                    {
                        case "up":
                            if (beamColorString != tempPlayerObject.edgeColors.bottom)
                            {
                                _AC.stopSoundLoop(beamSoundIndex);
                                tempPlayerObject.playerDie();
                            }
                            break;

                        case "right":
                            if (beamColorString != tempPlayerObject.edgeColors.left)
                            {
                                _AC.stopSoundLoop(beamSoundIndex);
                                tempPlayerObject.playerDie();
                            }
                            break;

                        case "down":
                            if (beamColorString != tempPlayerObject.edgeColors.top)
                            {
                                _AC.stopSoundLoop(beamSoundIndex);
                                tempPlayerObject.playerDie();
                            }
                            break;

                        case "left":
                            if (beamColorString != tempPlayerObject.edgeColors.right)
                            {
                                _AC.stopSoundLoop(beamSoundIndex);
                                tempPlayerObject.playerDie();
                            }
                            break;
                    }

                }

                //if the player is not already being hit by the beam, increase the player velocity
                if (!hittingPlayer)
                {
                    tempPlayerObject.hittingBeam = true;

                    //play sound of beam
                    if (beamColorString != "black")
                        beamSoundIndex = _AC.playSoundLoop(beamSound);

                    switch (beamDirection.ToString())
                    {
                        case "up":
                        case "down":
                            tempPlayerObject.beamVelocity += 0.025f * raycastDirection;
                            break;
                        case "right":
                        case "left":
                            tempPlayerObject.beamVelocity += 0.1f * raycastDirection;
                            break;
                        default:
                            tempPlayerObject.beamVelocity += 0.025f * raycastDirection;
                            break;

                    }

                    // The player object is remembered so hittingBeam can be cleared once the rays
                    // stop reaching it.
                    playerObject = hit.transform.gameObject;
                    hittingPlayer = true;
                }
            }
            else if (hittingPlayer) //if the player is not being hit by this beam, but is still marked as being hit, perform the following
            {
                hittingPlayer = false;
                playerObject.GetComponent<PlayerController>().hittingBeam = false;
                _AC.stopSoundLoop(beamSoundIndex);
            }
        }
    }

    //Disable beam particles and visual
    public void DisableBeam()
    {
        beamEnabled = false;
        if (hittingPlayer)
        {
            hittingPlayer = false;
            playerObject.GetComponent<PlayerController>().hittingBeam = false;
            _AC.stopSoundLoop(beamSoundIndex);
        }
        particleStart.SetActive(false);
        particleEnd.SetActive(false);
        particleMid.SetActive(false);
        beamVisual.SetActive(false);
        tileBG.SetActive(false);
    }

    /// <summary>
    /// The beam mesh is not switched on here. The next GCFixedUpdate enables or hides it from the
    /// raycast result.
    /// </summary>
    public void EnableBeam()
    {
        beamEnabled = true;
        particleStart.SetActive(true);
        particleEnd.SetActive(true);
        particleMid.SetActive(true);
        beamVisual.SetActive(true);
        tileBG.SetActive(true);
    }
}
