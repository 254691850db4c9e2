/*
 * Lets a player aim and launch a piece by dragging, and tracks how strong it is. On a press every
 * piece raycasts from the camera, and only the piece that was hit starts a drag. While dragging,
 * the aim line and facing follow the cursor, and release adds a velocity opposite the pull and
 * passes the turn to GameManager. Entering a "dljc" trigger removes the piece and may raise the
 * current attacker's stage through ApplyStage. GameManager.Manager holds the shared turn, mode and
 * game-over state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PieceHighlight : MonoBehaviour
{
    /// <summary>
    /// World position of the piece when the press began; launch distance is measured from here.
    /// </summary>
    public Vector3 startPosition;
    /// <summary>
    /// Point under the cursor, held at the piece's own height during a drag; release flattens both
    /// points to y 0.
    /// </summary>
    public Vector3 stopPosition;
    private float timer;
    /// <summary>
    /// Velocity added per unit of drag. VelocityChange ignores mass, so a full drag of 2 gives
    /// speed 16.
    /// </summary>
    public float launchForce = 8.0f;
    private float offsetTime = 0.01f;
    /// <summary>
    /// True only for the piece whose collider the last press hit, so release handling runs for that
    /// one piece.
    /// </summary>
    public bool IsDragging = false;
    /// <summary>
    /// For StageLevel 0 to 7, ApplyStage leaves exactly one of these five flags true.
    /// </summary>
    public bool IsTierLarge = false;
    public bool IsTierMediumLarge = false;
    public bool IsTierMedium = false;
    public bool IsTierSmall = false;
    public bool IsTierSmallest = false;
    /// <summary>
    /// ApplyStage reads indexes 0 to 4, so at least five sprites are required.
    /// </summary>
    public Sprite[] StageSprites;
    public bool HasBeenLaunched;
    /// <summary>
    /// Compared by exact equality with 0 to 7; any other value, fractions included, makes
    /// ApplyStage change nothing.
    /// </summary>
    public float StageLevel;

    /// <summary>
    /// Plays this piece's sound on every contact except with objects tagged "pt" or "dljc".
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag != "pt" && collision.gameObject.tag != "dljc" )
        {
            this.gameObject.GetComponent<AudioSource>().Play();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!GameManager.Manager.GameOver)
        {
            // A "dljc" trigger removes the piece; every path below ends by deactivating it.
            if (other.tag == "dljc")
            {
                // On its first entry the piece named "hfhh" marks lx1 under lfmz; if lx1 is
                // already shown, it marks lx2 and sets CheckPending on the camera's WaypointMover.
                if (this.gameObject.name == "hfhh")
                {
                    if (GameObject.Find("Canvas").transform.Find("lfmz").transform.Find("lx1").GetComponent<Image>().enabled == false)
                    {
                        GameObject.Find("Canvas").transform.Find("lfmz").transform.Find("lx1").GetComponent<Image>().enabled = true;
                    }
                    else
                    {
                        GameObject.Find("Canvas").transform.Find("lfmz").transform.Find("lx2").GetComponent<Image>().enabled = true;
                        GameObject.Find("Main Camera").gameObject.GetComponent<WaypointMover>().CheckPending = true;
                    }
                    // Plays effects under ztjh/lfhh, advances the camera's sequence and ends the
                    // game, so later drags and triggers are ignored.
                    GameObject.Find("ztjh").transform.Find("lfhh").transform.Find("slyh").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("ztjh").transform.Find("lfhh").transform.Find("hg").GetComponent<MeshRenderer>().enabled = this.transform;
                    GameObject.Find("Main Camera").gameObject.GetComponent<WaypointMover>().AdvanceSequence();
                    GameManager.Manager.GameOver = true;
                }

                // Mirror of the branch above: "lfhh" marks images under hfmz and plays effects
                // under ztjh/hfhh.
                if (this.gameObject.name == "lfhh")
                {
                    if (GameObject.Find("Canvas").transform.Find("hfmz").transform.Find("lx1").GetComponent<Image>().enabled == false)
                    {
                        GameObject.Find("Canvas").transform.Find("hfmz").transform.Find("lx1").GetComponent<Image>().enabled = true;
                    }
                    else
                    {
                        GameObject.Find("Canvas").transform.Find("hfmz").transform.Find("lx2").GetComponent<Image>().enabled = true;
                        GameObject.Find("Main Camera").gameObject.GetComponent<WaypointMover>().CheckPending = true;
                    }
                    GameObject.Find("ztjh").transform.Find("hfhh").transform.Find("slyh").GetComponent<ParticleSystem>().Play();
                    GameObject.Find("ztjh").transform.Find("hfhh").transform.Find("hg").GetComponent<MeshRenderer>().enabled = this.transform;
                    GameObject.Find("Main Camera").gameObject.GetComponent<WaypointMover>().AdvanceSequence();
                    GameManager.Manager.GameOver = true;
                }

                // A piece whose tag differs from the last launched piece counts as knocked out by
                // it. For example, an attacker at StageLevel 2 goes to 3, and ApplyStage gives it
                // scale 0.8, mass 2.0 and StageSprites[1].
                if (this.gameObject.tag != GameObject.Find("GameManager").GetComponent<GameManager>().CurrentAttacker.tag)
                {
                    GameManager.Manager.CurrentAttacker.GetComponent<PieceHighlight>().StageLevel++;
                    GameManager.Manager.CurrentAttacker.GetComponent<PieceHighlight>().ApplyStage();
                    GameManager.Manager.CurrentAttacker.transform.Find("sjtx").gameObject.GetComponent<ParticleSystem>().Play();
                    this.gameObject.SetActive(false);
                }
                
                // A piece that shares the attacker's tag is removed as well, with no stage gain.
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets scale, mass, sprite and tier flag from StageLevel. Levels 4 to 7 share StageSprites[0]
    /// and the large tier and differ only in scale (1.0 to 1.15) and mass (2.2 to 2.55). Levels 0
    /// to 3 use scale 0.5 to 0.8 and mass 1.5, 1.6, 1.8 and 2.0. Height scale stays 0.15
    /// throughout. Levels 7, 6 and 5 are separate checks ahead of the else-if chain, and because
    /// each test is an equality only one branch runs.
    /// </summary>
    public void ApplyStage()
    {
        // A level above 7 matches no branch, so a piece that keeps scoring keeps the level 7 look.
        if (StageLevel == 7)
        {
            IsTierLarge = true;
            IsTierMediumLarge = false;
            IsTierMedium = false;
            IsTierSmall = false;
            IsTierSmallest = false;
            this.gameObject.transform.localScale = new Vector3(1.15f, 0.15f, 1.15f);
            this.gameObject.GetComponent<Rigidbody>().mass = 2.55f;
            this.gameObject.transform.Find("sftb").GetComponent<SpriteRenderer>().sprite = StageSprites[0];
            this.gameObject.transform.Find("sftb").localScale = new Vector3(0.2f,0.2f,1.0f);
        }

        if (StageLevel == 6)
        {
            IsTierLarge = true;
            IsTierMediumLarge = false;
            IsTierMedium = false;
            IsTierSmall = false;
            IsTierSmallest = false;
            this.gameObject.transform.localScale = new Vector3(1.10f, 0.15f, 1.10f);
            this.gameObject.GetComponent<Rigidbody>().mass = 2.5f;
            this.gameObject.transform.Find("sftb").GetComponent<SpriteRenderer>().sprite = StageSprites[0];
            this.gameObject.transform.Find("sftb").localScale = new Vector3(0.2f,0.2f,1.0f);
        }
        
        if (StageLevel == 5)
        {
            IsTierLarge = true;
            IsTierMediumLarge = false;
            IsTierMedium = false;
            IsTierSmall = false;
            IsTierSmallest = false;
            this.gameObject.transform.localScale = new Vector3(1.05f, 0.15f, 1.05f);
            this.gameObject.GetComponent<Rigidbody>().mass = 2.4f;
            this.gameObject.transform.Find("sftb").GetComponent<SpriteRenderer>().sprite = StageSprites[0];
            this.gameObject.transform.Find("sftb").localScale = new Vector3(0.2f,0.2f,1.0f);
        }
        
        if (StageLevel == 4)
        {
            IsTierLarge = true;
            IsTierMediumLarge = false;
            IsTierMedium = false;
            IsTierSmall = false;
            IsTierSmallest = false;
            this.gameObject.transform.localScale = new Vector3(1 , 0.15f, 1 );
            this.gameObject.GetComponent<Rigidbody>().mass = 2.2f;
            this.gameObject.transform.Find("sftb").GetComponent<SpriteRenderer>().sprite = StageSprites[0];
            this.gameObject.transform.Find("sftb").localScale = new Vector3(0.2f,0.2f,1.0f);
        }
        else if (StageLevel == 3)
        {
            IsTierLarge = false;
            IsTierMediumLarge = true;
            IsTierMedium = false;
            IsTierSmall = false;
            IsTierSmallest = false;
            this.gameObject.transform.localScale = new Vector3(0.8f, 0.15f, 0.8f);
            this.gameObject.GetComponent<Rigidbody>().mass = 2.0f;
            this.gameObject.transform.Find("sftb").GetComponent<SpriteRenderer>().sprite = StageSprites[1];
            this.gameObject.transform.Find("sftb").localScale = new Vector3(0.15f,0.15f,1.0f);
        }
        else if (StageLevel == 2)
        {
            IsTierLarge = false;
            IsTierMediumLarge = false;
            IsTierMedium = true;
            IsTierSmall = false;
            IsTierSmallest = false;
            this.gameObject.transform.localScale = new Vector3(0.7f, 0.15f, 0.7f);
            this.gameObject.GetComponent<Rigidbody>().mass = 1.8f;
            this.gameObject.transform.Find("sftb").GetComponent<SpriteRenderer>().sprite = StageSprites[2];
            this.gameObject.transform.Find("sftb").localScale = new Vector3(0.15f,0.15f,1.0f);
        }
        else if (StageLevel == 1)
        {
            IsTierLarge = false;
            IsTierMediumLarge = false;
            IsTierMedium = false;
            IsTierSmall = true;
            IsTierSmallest = false;
            this.gameObject.transform.localScale = new Vector3(0.6f, 0.15f, 0.6f);
            this.gameObject.GetComponent<Rigidbody>().mass = 1.6f;
            this.gameObject.transform.Find("sftb").GetComponent<SpriteRenderer>().sprite = StageSprites[3];
            this.gameObject.transform.Find("sftb").localScale = new Vector3(0.15f,0.15f,1.0f);
        }
        else if (StageLevel == 0)
        {
            IsTierLarge = false;
            IsTierMediumLarge = false;
            IsTierMedium = false;
            IsTierSmall = false;
            IsTierSmallest = true;
            this.gameObject.transform.localScale = new Vector3(0.5f, 0.15f, 0.5f);
            this.gameObject.GetComponent<Rigidbody>().mass = 1.5f;
            this.gameObject.transform.Find("sftb").GetComponent<SpriteRenderer>().sprite = StageSprites[4];
            this.gameObject.transform.Find("sftb").localScale = new Vector3(0.15f,0.15f,1.0f);
            // Only level 0 sets the aim line width, tapering from 0.377 to 0; other levels leave
            // the width unchanged.
            this.gameObject.GetComponent<LineRenderer>().SetWidth(0.377f, 0);
        }
    }

    /// <summary>
    /// Collapses the aim line and applies the StageLevel set in the inspector on load, so size and
    /// mass are in place before physics runs.
    /// </summary>
    void Awake()
    {
        this.gameObject.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
        ApplyStage();
    }

    void Start()
    {
    }

    /// <summary>
    /// Runs for every GUI event on every piece, so each piece judges each press itself. Press, drag
    /// and release arrive in separate calls.
    /// </summary>
    void OnGUI()
    {
        if (!GameManager.Manager.GameOver)
        {
            if (Event.current.type == EventType.MouseDown)
            {
                RaycastHit raycastHit = new RaycastHit();
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                Physics.Raycast(ray, out raycastHit);
                // With honfan set, a press on a "WFQZ" object hides every piece's diquan ring and
                // any other press shows it. The pressed piece then re-enables its own ring,
                // leaving it the only one lit.
                if (GameManager.Manager.honfan)
                {
                    if (raycastHit.collider != null && raycastHit.collider.tag == "WFQZ")
                    {
                        this.gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else
                    {
                        this.gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                    }
                }

                // The same rule applies for "DFQZ" with difan, except in AiMode.
                if (GameManager.Manager.difan && !GameManager.Manager.AiMode)
                {
                    if (raycastHit.collider != null && raycastHit.collider.tag == "DFQZ")
                    {
                        this.gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else
                    {
                        this.gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                    }
                }

                if (raycastHit.collider != null && raycastHit.collider.gameObject == this.gameObject)
                {
                    // In AiMode, the difan side's pieces ignore presses; the return also skips the
                    // drag and release handling for this event.
                    if (GameManager.Manager.AiMode && GameManager.Manager.difan)
                    {
                        return;
                    }
                    IsDragging = true;
                    startPosition = this.gameObject.transform.position;
                    this.gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                }
                else
                {
                    IsDragging = false;
                }
            }

            if (IsDragging)
            {
                if (Event.current.type == EventType.MouseDrag)

                {
                    GameManager.Manager.SfxEnabled = true;

                    // Adds the frame's deltaTime on every drag event, and the aim refreshes once
                    // more than 0.01 s has built up.
                    this.timer += Time.deltaTime;

                    if (timer > offsetTime)
                    {
                        RaycastHit raycastHit = new RaycastHit();
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        Physics.Raycast(ray, out raycastHit);
                        if (raycastHit.collider != null)
                        {
                            stopPosition = new Vector3(raycastHit.point.x, this.gameObject.transform.position.y, raycastHit.point.z);

                            float dragLength = (stopPosition - startPosition).magnitude;

                            if (dragLength >= 2)
                            {
                                dragLength = 2.0f;
                            }

                            // Stretches the aim line's second point along z to the capped length,
                            // which stops at 2 like the launch strength.
                            this.gameObject.GetComponent<LineRenderer>().SetPosition(1,new Vector3(0f, 0f, dragLength));

                            // Start minus stop points away from the cursor, so the piece faces
                            // opposite the pull, like a slingshot.
                            Vector3 aimDirection = startPosition - stopPosition;
                            Debug.Log(aimDirection * 100);

                            // LookAt takes a world point; scaling aimDirection by 500000 puts it so
                            // far out that the facing is close to that direction.
                            this.gameObject.transform.LookAt(aimDirection * 500000);
                        }

                        timer = 0;
                    }
                }

                if (Event.current.type == EventType.MouseUp)
                {
                    this.gameObject.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
                    RaycastHit raycastHit = new RaycastHit();
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    Physics.Raycast(ray, out raycastHit);
                    // If the ray misses, stopPosition keeps its last drag value.
                    if (raycastHit.collider != null)
                    {
                        stopPosition = new Vector3(raycastHit.point.x, this.gameObject.transform.position.y, raycastHit.point.z);
                    }

                    // Zeroing y measures only horizontal distance: a drag from (0,1,0) to
                    // (1.2,1,1.6) gives 2.0.
                    stopPosition = new Vector3(stopPosition.x, 0, stopPosition.z);
                    startPosition = new Vector3(startPosition.x, 0, startPosition.z);
                    float dragDistance = (stopPosition - startPosition).magnitude;
                    if (dragDistance >= 2)
                    {
                        dragDistance = 2.0f;
                    }

                    // Drags shorter than 0.15 cancel the shot. Otherwise, for example, a drag of
                    // 1.0 adds velocity 8 along the forward that LookAt set during the drag.
                    if (dragDistance >= 0.15f)
                    {
                        this.gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * launchForce * dragDistance, ForceMode.VelocityChange);
                        HasBeenLaunched = true;
                        // The turn switches before CurrentAttacker is set; OnTriggerEnter later
                        // uses that attacker to credit knockouts.
                        GameManager.Manager.SwitchTurn();
                        GameManager.Manager.CurrentAttacker = this.gameObject;
                    }
                    else
                    {
                        // A cancelled shot restores the diquan ring on every piece of the current
                        // board of whichever side's flag is set.
                        float step = GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep;
                        GameObject[] playerPieces = step == 3 ? GameManager.Manager.PlayerPieces3 : step == 2 ? GameManager.Manager.PlayerPieces2 : GameManager.Manager.PlayerPieces;
                        GameObject[] enemyPieces = step == 3 ? GameManager.Manager.EnemyPieces3 : step == 2 ? GameManager.Manager.EnemyPieces2 : GameManager.Manager.EnemyPieces;
                        if (GameManager.Manager.honfan)
                        {
                            for (int i = 0; i < playerPieces.Length; i++)
                            {
                                playerPieces[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                            }
                        }
                        if (GameManager.Manager.difan)
                        {
                            for (int i = 0; i < enemyPieces.Length; i++)
                            {
                                enemyPieces[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                            }
                        }
                    }
                    
                    GameManager.Manager.SfxEnabled = false;
                    startPosition = this.gameObject.transform.position;
                    stopPosition = Vector3.zero;
                    IsDragging = false;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps only the yaw each frame, so any pitch or roll from collisions or LookAt is dropped
        // and the piece stays flat.
        this.gameObject.transform.eulerAngles = new Vector3(0, this.gameObject.transform.eulerAngles.y, 0);
    }
}
