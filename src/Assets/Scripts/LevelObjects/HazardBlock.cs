/*
 * Drives a colored hazard block: its depth, optional back-and-forth motion, fade-in when touched,
 * particles and color-blind textures. Start turns the inspector color into hazardColorString,
 * which the other methods compare against. It also sets the block's z by color, makes moveTo
 * absolute and starts the fade coroutine for red, blue, green and yellow blocks. GCFixedUpdate
 * moves the block, lifts the player out when a rising faded block overlaps a player whose bottom
 * edge matches, and passes the block's velocity to its particles. alphaFadeController writes
 * blockAlpha, and GCFixedUpdate reads its alpha.
 */
using UnityEngine;
using System.Collections;

public class HazardBlock : MonoBehaviour {
    _GC _GC;
    _AC _AC;

    public enum HazardColor{gray, red, blue, yellow, green, black};
    public HazardColor hazardColor;
    public bool isMoving = false;
    public bool moveLoop;
    public bool moveRepeat;
    /// <summary>
    /// Entered as an offset from the start position; Start converts it to a world position.
    /// </summary>
    public Vector3 moveTo;
    /// <summary>
    /// MoveTowards uses this as a speed in units per second, not as a duration.
    /// </summary>
    public float timeToMove;
    [HideInInspector]
    public Vector3 currentVelocity;

    Vector3 moveFrom;
    bool movingTo;
    [HideInInspector]
    public bool playerTouching = false;

    [HideInInspector]
    public string hazardColorString;
    BoxCollider2D objCollider;
    [HideInInspector]
    public Color blockAlpha;

    ParticleSystem blockParticles;
    Renderer blockParticlesRenderer;

    LevelController levelController;

    // Use this for initialization
    void Start () {
        _GC = _GC.instance;
        _AC = _AC.instance;

        objCollider = GetComponent<BoxCollider2D>();
        hazardColorString = hazardColor.ToString();
        blockAlpha = GetComponent<Renderer>().material.color;

        levelController = GameObject.Find("GameController").GetComponent<LevelController>();

        // Gray blocks skip the particle lookup and the fade. Black blocks get particles but no
        // fade coroutine.
        if (hazardColorString != "gray")
        {
            blockParticles = GetComponentInChildren<ParticleSystem> ();
            blockParticlesRenderer = blockParticles.GetComponent<Renderer> ();
            if (hazardColorString != "black") {
                StartCoroutine ("alphaFadeController");
            }
        }
        switch (hazardColorString)
        {
        // Depth by color: black at z 10, colored blocks at 1, gray at 0. Any block with a
        // LockController is moved to -1 after the switch.
        case "black":  //Black block 
            transform.position = new Vector3(transform.position.x, transform.position.y, 10f);
            ParticleSystem.EmissionModule em = blockParticles.emission;
            int moveMod;
            if (!isMoving) { 
                moveMod = 1; 
            } else { 
                moveMod = 3;
            }
            // Emission scales with area and drops to a third while moving: a 4 by 2 block emits 24
            // per second standing and 8 moving.
            em.rateOverTime = Mathf.Abs(transform.localScale.x * transform.localScale.y * 3) / moveMod;
            break;
        case "red":  
        case "blue":  
        case "green":  
        case "yellow":  
            transform.position = new Vector3(transform.position.x, transform.position.y, 1f);
            break;
        case "gray":  //Gray block 
            transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
            break;
        }

        if (GetComponent<LockController>()) {
            transform.position = new Vector3(transform.position.x, transform.position.y, -1);
        }
        // moveFrom is read after the depth change, so both end points share the block's final z.
        moveFrom = transform.position;
        moveTo = transform.position+moveTo;
        if (isMoving) { movingTo = true; }

        if (_GC && _GC.colorBlindMode && hazardColorString != "gray"){
            GameObject blockTexture = null;
            foreach (Transform o in GetComponentsInChildren<Transform>()) {
                if (o.name == "ColorblindTexture") {
                    blockTexture = o.gameObject;
                }
            }
            // Falls back to a scene lookup by path when no child named ColorblindTexture was
            // found.
            if (!blockTexture) {
                blockTexture = GameObject.Find(name + "/ColorblindTexture");
            }

            Renderer ltRenderer = blockTexture.GetComponent<Renderer>();
            MeshRenderer renderer = blockTexture.GetComponent<MeshRenderer>();

            blockParticlesRenderer = blockParticles.GetComponent<Renderer>();

            ltRenderer.enabled = true;
                switch(hazardColorString){
                case "black":   //Black
                    renderer.material = _GC.blackMaterial;
                    blockParticlesRenderer.material = _GC.blackParticle;
                    rescaleTexture(ltRenderer);
                    break;
                case "blue":   //Blue
                    renderer.material = _GC.blueMaterial;
                    blockParticlesRenderer.material = _GC.blueParticle;
                    rescaleTexture(ltRenderer);
                    break;
                case "green":   //Green
                    renderer.material = _GC.greenMaterial;
                    blockParticlesRenderer.material = _GC.greenParticle;
                    rescaleTexture(ltRenderer);
                    break;
                case "red":   //Red
                    renderer.material = _GC.redMaterial;
                    blockParticlesRenderer.material = _GC.redParticle;
                    rescaleTexture(ltRenderer);
                    break;
                case "yellow":   //Yellow
                    renderer.material = _GC.yellowMaterial;
                    blockParticlesRenderer.material = _GC.yellowParticle;
                    rescaleTexture(ltRenderer);
                    break;
            }
        }
	}

    public void GCFixedUpdate () {
        //move
        if (isMoving && levelController.gameActive) {
            Vector3 oldPosition = transform.position;

            // Recorded before moving, so that only an overlap created by this step's motion
            // triggers the lift below.
            bool isPlayerInside = objCollider.bounds.Intersects(levelController.playerScript.bounds3D);

            if (movingTo) {
                // MoveTowards never passes its target, so the block lands exactly on an end point
                // and the equality check below can match. With timeToMove 2 and deltaTime 0.02,
                // the block moves 0.04 units per step.
                transform.position = Vector3.MoveTowards(transform.position, moveTo, timeToMove * Time.deltaTime);
            } else {
                transform.position = Vector3.MoveTowards(transform.position, moveFrom, timeToMove * Time.deltaTime);
            }

            //if moving platform runs into a player going up, teleport the player up with it.
            if(!isPlayerInside){
                // The lift needs a faded block (alpha under 0.6), upward velocity from the
                // previous step, and a player bottom edge whose color matches this block.
                if( objCollider.bounds.Intersects(levelController.playerScript.bounds3D) && 
                    blockAlpha.a < 0.6f && currentVelocity.y > 0 && 
                    levelController.playerScript.edgeColors.bottom == hazardColorString){
                    Debug.Log("Platform moved inside player "+transform.name);

                    float blockTopPos = transform.position.y + objCollider.bounds.extents.y;
                    float rightPlayerBottomPos = levelController.player.transform.position.y - .52f;

                    // Places the player's bottom, taken as 0.52 below its transform, on the block
                    // top. With the top at 3.0 and the player at 2.9, the player moves up 0.62.
                    levelController.player.transform.Translate(new Vector3(0,blockTopPos - rightPlayerBottomPos,0));
                }
            }

            //on start / move points
            if (transform.position == moveFrom || transform.position == moveTo) {
                // Loop reverses direction. Repeat jumps back to moveFrom and keeps heading to
                // moveTo. Otherwise the block stops for good.
                if (moveLoop) {
                    movingTo = !movingTo;
                } else if (moveRepeat) {
                    transform.position = moveFrom;
                } else {
                    isMoving = false;
                }
            }

            if (isMoving == true) {
                //Current velocity
                currentVelocity = transform.position - oldPosition;

                //Particle System velocity over lifetime
                if (hazardColorString != "gray") {
                    var forceOverLifetime = blockParticles.forceOverLifetime;
                    forceOverLifetime.x = new ParticleSystem.MinMaxCurve (currentVelocity.x * 25);
                    forceOverLifetime.y = new ParticleSystem.MinMaxCurve (currentVelocity.y * 25);
                }
            } else {
                currentVelocity = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Disables the collider for numFrames fixed steps. A numFrames of 0 or less re-enables it in
    /// the same call, before any yield. Must be run with StartCoroutine.
    /// </summary>
    public IEnumerator removeCollider(int numFrames){
        if(objCollider){
            objCollider.enabled = false;

            while(numFrames-->0){ yield return new WaitForFixedUpdate(); }

            objCollider.enabled = true;
        }
    }

    /// <summary>
    /// Runs for the block's lifetime. Alpha rests at 0.5, climbs 0.1 per fixed step to 1 while
    /// touched (five steps), and falls 0.05 per step once released (ten steps). The wall sound
    /// plays once per touch and is re-armed only after alpha has fallen back to 0.5.
    /// </summary>
    public IEnumerator alphaFadeController () {
        blockAlpha.a = 0.5f;
        Material fadeMat = GetComponent<Renderer>().material;
        fadeMat.SetColor("_Color", blockAlpha);
        bool playAudio = false;
        while (true) {
            // Skipped while alpha rests at 0.5 and the block is untouched, so an idle block does
            // no material update.
            if (blockAlpha.a > 0.5f || playerTouching) {
                if(playerTouching && blockAlpha.a < 1.0f){
                    blockAlpha.a += 0.1f;
                    if (!playAudio) {
                        switch(hazardColorString){
                        case "red":   
                            _AC.playSound(levelController.redWallSFX);
                            break;
                        case "blue":   
                            _AC.playSound(levelController.blueWallSFX);
                            break;
                        case "green":   
                            _AC.playSound(levelController.greenWallSFX);
                            break;
                        case "yellow":   
                            _AC.playSound(levelController.yellowWallSFX);
                            break;
                        }
                        playAudio = true;
                    }
                }
                if (!playerTouching && blockAlpha.a > 0.5f){
                    blockAlpha.a -= 0.05f;
                    if(blockAlpha.a <= 0.5f){
                        playAudio = false;
                    }
                }
                fadeMat.SetColor("_Color", blockAlpha);
                playerTouching = false;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Raises emission to 500 per second at start speed 1.25 for ten fixed steps, then sets 5 per
    /// second at speed 0.5.
    /// </summary>
    public IEnumerator platformParticleBurst () {
        ParticleSystem bp = GetComponentInChildren<ParticleSystem> ();
        ParticleSystem.EmissionModule emissionSystem = bp.emission;
        ParticleSystem.MainModule psMain = bp.main;
        psMain.startSpeed = 1.25f;
        emissionSystem.rateOverTime = new ParticleSystem.MinMaxCurve(500);
        int frameCountdown = 10;
        while (frameCountdown-- > 0) {
            yield return new WaitForFixedUpdate();
        }
        psMain.startSpeed = 0.5f;
        emissionSystem.rateOverTime = new ParticleSystem.MinMaxCurve(5);
    }

    void OnDrawGizmosSelected(){
        if (isMoving) {
            Gizmos.color = new Color (1, 0, 0, 0.5f);
            // While moveTo still holds the inspector offset, this marks the end point of the
            // motion.
            Gizmos.DrawCube (transform.position + moveTo, new Vector3 (transform.localScale.x, transform.localScale.y, 1));
        }
    }

    void rescaleTexture(Renderer r){
        // Tiles the texture once per unit of scale, so a 3 by 1 block repeats it three times
        // across.
        r.material.mainTextureScale = new Vector2(transform.localScale.x, transform.localScale.y);
    }
}
