/*
 * Runs the turns of a game played over three steps, in which enemy pieces are pushed with physics
 * toward player pieces. The Main Camera's WaypointMover.CurrentStep (1, 2 or 3) picks which pair
 * of piece arrays is live, and every method reads it again rather than caching it. Two opposite
 * flags, honfan and difan, say whose turn it is: Update enables PieceHighlight on the side whose
 * flag is set, and SwitchTurn flips the flags, swaps each piece's "diquan" ring sprite and moves
 * the "xzjt" canvas marker. In AI mode Update starts the AiMove coroutine once per difan turn. The
 * coroutine picks an enemy attacker and a target, pushes the attacker's Rigidbody and ends with
 * SwitchTurn to hand the turn back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Expects the scene to hold objects named "Main Camera" (carrying WaypointMover, and SaveManager
/// when a load runs) and "Canvas" (with children "xzjt", "lfmz" and "hfmz"). GameObject.Find
/// returns null for a missing name, so each lookup here depends on those objects existing.
/// </summary>
public class GameManager : MonoBehaviour
{

    /// <summary>
    /// Static handle assigned in Start, only in scenes whose build index is not 0. AiMove writes
    /// CurrentAttacker through it, so it must be set before the first AI turn runs.
    /// </summary>
    public static GameManager Manager;

    /// <summary>
    /// Enemy-side turn flag. While true, Update highlights the current step's enemy pieces and, in
    /// AI mode, starts one AiMove. SwitchTurn and Start keep it the opposite of honfan.
    /// </summary>
    public bool difan;
    /// <summary>
    /// Pieces for step 1. An index is only meaningful within its own array, and the enemy and
    /// player arrays may differ in length. Every element needs a child named "diquan" with a
    /// SpriteRenderer and a PieceHighlight component; enemy pieces also need a LineRenderer and a
    /// Rigidbody.
    /// </summary>
    public GameObject[] PlayerPieces;
    public GameObject[] EnemyPieces;

    /// <summary>
    /// Pieces for step 2, used in the same way as the step 1 arrays.
    /// </summary>
    public GameObject[] PlayerPieces2;
    public GameObject[] EnemyPieces2;

    /// <summary>
    /// Pieces for step 3, used in the same way as the step 1 arrays.
    /// </summary>
    public GameObject[] PlayerPieces3;
    public GameObject[] EnemyPieces3;

    public bool SfxEnabled;

    /// <summary>
    /// Enemy piece most recently launched by AiMove; it is assigned even when GameOver caused the
    /// push to be skipped.
    /// </summary>
    public GameObject CurrentAttacker;
    /// <summary>
    /// Read by Update, StartAiMove and AiMove. Once true, no new AI move starts, pending pushes are
    /// skipped, and the random-pick loops stop retrying.
    /// </summary>
    public bool GameOver;

    /// <summary>
    /// Needs at least three elements: Start shows index 0 and hides 1 and 2.
    /// </summary>
    public GameObject[] StagePanels;

    /// <summary>
    /// Makes Start load the saved game, and lets Update hand enemy turns to AiMove.
    /// </summary>
    public bool AiMode;
    /// <summary>
    /// Chooses the AI strategy in AiMove. Below 3, the attacker and the target are both random. At
    /// 3 or more, AiMove first searches for a pair that passes a raycast test and only falls back
    /// to random picks if none is found.
    /// </summary>
    public int daguan;
    public int SubStage;
    /// <summary>
    /// Cleared by Update before each AI move. The aimed search sets it after its first attack, so
    /// later pairs in the search are skipped.
    /// </summary>
    public bool AttackDone;
    /// <summary>
    /// Index into the current step's player array. Like attackerIndex, it is a field, so its value
    /// survives the coroutine's yields and carries over between moves.
    /// </summary>
    private int targetIndex;
    private int attackerIndex;
    /// <summary>
    /// Player-side turn flag. It starts true, so the player side is highlighted first, and Start
    /// sets it true again.
    /// </summary>
    public bool honfan = true;

    /// <summary>
    /// Runs before Start. In any scene other than build index 0, when the camera is at step 1, it
    /// shows the "diquan" ring on every player piece and hides it on every enemy piece, across all
    /// three sets of arrays. This matches honfan's initial true value.
    /// </summary>
    private void Awake()
    {
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
          
            if(GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 1)
            {
                for (int i = 0; i < PlayerPieces.Length; i++)
                {
                    PlayerPieces[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                }
                for (int i = 0; i < EnemyPieces.Length; i++)
                {
                    EnemyPieces[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 1)
            {
                for (int i = 0; i < PlayerPieces2.Length; i++)
                {
                    PlayerPieces2[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                }
                for (int i = 0; i < EnemyPieces2.Length; i++)
                {
                    EnemyPieces2[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 1)
            {
                for (int i = 0; i < PlayerPieces3.Length; i++)
                {
                    PlayerPieces3[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                }
                for (int i = 0; i < EnemyPieces3.Length; i++)
                {
                    EnemyPieces3[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Loads saved data through the camera's SaveManager when AI mode is on or the scene is build
    /// index 0. In every other scene it then resets the turn state, so the scene opens on the
    /// honfan turn with only the first stage panel visible.
    /// </summary>
    void Start()
    {
        if(AiMode || SceneManager.GetActiveScene().buildIndex == 0)
        {
            GameObject.Find("Main Camera").GetComponent<SaveManager>().LoadGame();
        }  
        // Scene 0 gets no turn setup: Awake, Update and this block all do nothing there, so the
        // only work in that scene is the load above.
        if(SceneManager.GetActiveScene().buildIndex != 0)
        {
            // Assigned here rather than in Awake, so Awake methods elsewhere run before this
            // handle is set.
            Manager = this;
            SfxEnabled = false;
            difan = false;
            honfan = true;
            StagePanels[0].gameObject.SetActive(true);
            StagePanels[1].gameObject.SetActive(false);
            StagePanels[2].gameObject.SetActive(false);
        }
        
    }


    /// <summary>
    /// Each frame in a scene other than build index 0, it turns PieceHighlight on or off on the
    /// current step's pieces to match each side's turn flag. When it is the enemy turn in AI mode,
    /// it also starts the coroutine that plays the move.
    /// </summary>
    void Update()
    {
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            // Only the current step's array is touched. For example, at step 2 with honfan true,
            // only the PlayerPieces2 highlights are enabled, and PlayerPieces and PlayerPieces3
            // keep whatever state they had.
            if(honfan == true)
            {
                // CurrentStep is read through GameObject.Find at each test, so the camera object
                // must exist on every frame.
                if(GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 1)
                {
                    for (int i = 0; i < PlayerPieces.Length; i++)
                    {
                        PlayerPieces[i].GetComponent<PieceHighlight>().enabled = true;
                    }
                }
                if(GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 2)
                {
                    for (int i = 0; i < PlayerPieces2.Length; i++)
                    {
                        PlayerPieces2[i].GetComponent<PieceHighlight>().enabled = true;
                    }
                }
                if(GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 3)
                {
                    for (int i = 0; i < PlayerPieces3.Length; i++)
                    {
                        PlayerPieces3[i].GetComponent<PieceHighlight>().enabled = true;
                    }
                }
            }
            else
            {
                if(GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 1)
                {
                    for (int i = 0; i < PlayerPieces.Length; i++)
                    {
                        PlayerPieces[i].GetComponent<PieceHighlight>().enabled = false;
                    }
                }
                if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 2)
                {
                    for (int i = 0; i < PlayerPieces2.Length; i++)
                    {
                        PlayerPieces2[i].GetComponent<PieceHighlight>().enabled = false;
                    }
                }
                if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 3)
                {
                    for (int i = 0; i < PlayerPieces3.Length; i++)
                    {
                        PlayerPieces3[i].GetComponent<PieceHighlight>().enabled = false;
                    }
                }
            }
            
            if (difan == true)
            {
                if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 1)
                {
                    for (int i = 0; i < EnemyPieces.Length; i++)
                    {
                        EnemyPieces[i].GetComponent<PieceHighlight>().enabled = true;
                    }
                }
                if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 2)
                {
                    for (int i = 0; i < EnemyPieces2.Length; i++)
                    {
                        EnemyPieces2[i].GetComponent<PieceHighlight>().enabled = true;
                    }
                }
                if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 3)
                {
                    for (int i = 0; i < EnemyPieces3.Length; i++)
                    {
                        EnemyPieces3[i].GetComponent<PieceHighlight>().enabled = true;
                    }
                }

                // difan is cleared right after AiMove starts, so the next frame falls into the
                // else branch. If it stayed true, a new coroutine would start every frame. While
                // the move plays, both flags are false, so neither side is highlighted. The turn
                // returns to honfan only when AiMove calls SwitchTurn.
                if (AiMode == true && GameOver == false)
                {
                    // Reset before the coroutine starts, so the aimed search in AiMove begins with
                    // no attack recorded.
                    AttackDone = false;
                    StartAiMove();
                    difan = false;
                }

            }
            else
            {
                // Enemy highlights go off whenever difan is false. In AI mode this includes the
                // whole of the AI's own move, which starts the frame after difan was set.
                if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 1)
                {
                    for (int i = 0; i < EnemyPieces.Length; i++)
                    {
                        EnemyPieces[i].GetComponent<PieceHighlight>().enabled = false;
                    }
                }
                if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 2)
                {
                    for (int i = 0; i < EnemyPieces2.Length; i++)
                    {
                        EnemyPieces2[i].GetComponent<PieceHighlight>().enabled = false;
                    }
                }
                if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 3)
                {
                    for (int i = 0; i < EnemyPieces3.Length; i++)
                    {
                        EnemyPieces3[i].GetComponent<PieceHighlight>().enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hands the turn to the other side. Going from honfan to difan hides the player rings, shows
    /// the enemy rings for the current step, and moves the "xzjt" marker to the x of "lfmz". Going
    /// back does the reverse and uses "hfmz". If CurrentStep is not 1, 2 or 3, only the flags and
    /// the marker change.
    /// </summary>
    public void SwitchTurn()
    {
        if (honfan == true)
        {
            difan = true;
            honfan = false;


            if(GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 1)
            {
                for (int i = 0; i < PlayerPieces.Length; i++)
                {
                    PlayerPieces[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                }
                for (int i = 0; i < EnemyPieces.Length; i++)
                {
                    EnemyPieces[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                }
            }
            if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 2)
            {
                for (int i = 0; i < PlayerPieces2.Length; i++)
                {
                    PlayerPieces2[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                }
                for (int i = 0; i < EnemyPieces2.Length; i++)
                {
                    EnemyPieces2[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                }
            }
            if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 3)
            {
                for (int i = 0; i < PlayerPieces3.Length; i++)
                {
                    PlayerPieces3[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                }
                for (int i = 0; i < EnemyPieces3.Length; i++)
                {
                    EnemyPieces3[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                }
            }



            // Only x changes: the marker keeps its own y and z, so it slides horizontally until it
            // lines up with "lfmz".
            GameObject.Find("Canvas").transform.Find("xzjt").transform.position = new Vector3(GameObject.Find("Canvas").transform.Find("lfmz").transform.position.x, GameObject.Find("Canvas").transform.Find("xzjt").transform.position.y, GameObject.Find("Canvas").transform.Find("xzjt").transform.position.z);
        }
        else
        {
            // Reached whenever honfan is false, which includes the SwitchTurn call at the end of
            // every AiMove.
            difan = false;
            honfan = true;

            if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 1)
            {
                for (int i = 0; i < PlayerPieces.Length; i++)
                {
                    PlayerPieces[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                }
                for (int i = 0; i < EnemyPieces.Length; i++)
                {
                    EnemyPieces[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 2)
            {
                for (int i = 0; i < PlayerPieces2.Length; i++)
                {
                    PlayerPieces2[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                }
                for (int i = 0; i < EnemyPieces2.Length; i++)
                {
                    EnemyPieces2[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                }
            }
            if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 3)
            {
                for (int i = 0; i < PlayerPieces3.Length; i++)
                {
                    PlayerPieces3[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                }
                for (int i = 0; i < EnemyPieces3.Length; i++)
                {
                    EnemyPieces3[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                }
            }


            // The same horizontal move, this time to the x of "hfmz".
            GameObject.Find("Canvas").transform.Find("xzjt").transform.position = new Vector3(GameObject.Find("Canvas").transform.Find("hfmz").transform.position.x, GameObject.Find("Canvas").transform.Find("xzjt").transform.position.y, GameObject.Find("Canvas").transform.Find("xzjt").transform.position.z);
        }
    }

    /// <summary>
    /// Starts no coroutine once the game is over.
    /// </summary>
    void StartAiMove()
    {
        if (GameOver == false)
        {
            StartCoroutine(AiMove());
        }
    }

    /// <summary>
    /// Plays one enemy move, then calls SwitchTurn, which sets honfan back to true because Update
    /// already cleared difan. On the random path: a 1 s pause, then the attacker's ring and aim
    /// line appear; 0.7 s later a target is drawn and the piece is turned; 0.4 s later comes the
    /// push. Random.Range with integers excludes the upper bound, so with 4 enemy pieces it returns
    /// 0 to 3.
    /// </summary>
    IEnumerator AiMove()
    {
        yield return new WaitForSeconds(1);
        if (daguan < 3)
        {
            // Only the block whose step matches CurrentStep does anything. Each block draws an
            // attacker, marks it, waits, draws a target, aims and pushes.
            if(GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 1)
            {
                // Redraws until it lands on an active piece. Once GameOver is true, the loop
                // accepts the first draw whether or not that piece is active.
                do
                {
                    attackerIndex = Random.Range(0, EnemyPieces.Length);

                } while (EnemyPieces[attackerIndex].activeInHierarchy == false && GameOver == false);
                // Shows the "diquan" ring on the chosen attacker alone and hides it on every other
                // enemy piece.
                for (int i = 0; i < EnemyPieces.Length; i++)
                {
                    if (EnemyPieces[attackerIndex] != EnemyPieces[i])
                    {
                        EnemyPieces[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else
                    {
                        EnemyPieces[attackerIndex].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                    }
                }
                // Extends the attacker's line by setting its second point to (0, 0, 2). The point
                // is set back to zero after the push.
                EnemyPieces[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));


                yield return new WaitForSeconds(0.7f);
                // The target is drawn from the player array in the same way, without regard to
                // where the attacker stands.
                do
                {
                    targetIndex = Random.Range(0, PlayerPieces.Length);

                } while (PlayerPieces[targetIndex].activeInHierarchy == false && GameOver == false);

                // Turns the attacker toward the world point equal to the attacker-to-target offset
                // times 500. For example, an attacker at (1,0,0) and a target at (3,0,2) give an
                // offset of (2,0,2) and a look point of (1000,0,1000).
                EnemyPieces[attackerIndex].transform.LookAt((PlayerPieces[targetIndex].transform.position - EnemyPieces[attackerIndex].transform.position) * 500);
                EnemyPieces[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));
                yield return new WaitForSeconds(0.4f);
                if (GameOver == false)
                {
                    // VelocityChange adds 8 * 2 = 16 units per second along the piece's local
                    // forward axis at once, regardless of its mass. The push is skipped if the
                    // game ended during the waits.
                    EnemyPieces[attackerIndex].gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 8 * 2, ForceMode.VelocityChange);
                }
                // Recorded even when the push was skipped.
                Manager.CurrentAttacker = EnemyPieces[attackerIndex];
                // Collapses the aim line by setting its second point back to zero.
                EnemyPieces[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
            }
            
            // Same sequence as step 1, using EnemyPieces2 and PlayerPieces2.
            if(GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 2)
            {
                do
                {
                    attackerIndex = Random.Range(0, EnemyPieces2.Length);

                } while (EnemyPieces2[attackerIndex].activeInHierarchy == false && GameOver == false);
                for (int i = 0; i < EnemyPieces2.Length; i++)
                {
                    if (EnemyPieces2[attackerIndex] != EnemyPieces2[i])
                    {
                        EnemyPieces2[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else
                    {
                        EnemyPieces2[attackerIndex].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                    }
                }
                EnemyPieces2[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));


                yield return new WaitForSeconds(0.7f);
                do
                {
                    targetIndex = Random.Range(0, PlayerPieces2.Length);

                } while (PlayerPieces2[targetIndex].activeInHierarchy == false && GameOver == false);
                EnemyPieces2[attackerIndex].transform.LookAt((PlayerPieces2[targetIndex].transform.position - EnemyPieces2[attackerIndex].transform.position) * 500);
                EnemyPieces2[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));
                yield return new WaitForSeconds(0.4f);
                if (GameOver == false)
                {
                    EnemyPieces2[attackerIndex].gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 8 * 2, ForceMode.VelocityChange);
                }
                Manager.CurrentAttacker = EnemyPieces2[attackerIndex];
                EnemyPieces2[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
            }
            // Same sequence as step 1, using EnemyPieces3 and PlayerPieces3.
            if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 3)
            {
                do
                {
                    attackerIndex = Random.Range(0, EnemyPieces3.Length);

                } while (EnemyPieces3[attackerIndex].activeInHierarchy == false && GameOver == false);
                for (int i = 0; i < EnemyPieces3.Length; i++)
                {
                    if (EnemyPieces3[attackerIndex] != EnemyPieces3[i])
                    {
                        EnemyPieces3[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                    }
                    else
                    {
                        EnemyPieces3[attackerIndex].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                    }
                }
                EnemyPieces3[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));


                yield return new WaitForSeconds(0.7f);
                do
                {
                    targetIndex = Random.Range(0, PlayerPieces3.Length);

                } while (PlayerPieces3[targetIndex].activeInHierarchy == false && GameOver == false);
                EnemyPieces3[attackerIndex].transform.LookAt((PlayerPieces3[targetIndex].transform.position - EnemyPieces3[attackerIndex].transform.position) * 500);
                EnemyPieces3[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));
                yield return new WaitForSeconds(0.4f);
                if (GameOver == false)
                {
                    EnemyPieces3[attackerIndex].gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 8 * 2, ForceMode.VelocityChange);
                }
                Manager.CurrentAttacker = EnemyPieces3[attackerIndex];
                EnemyPieces3[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
            }
            
            // Ends the enemy turn. Because honfan is false, this sets honfan true and shows the
            // player rings again.
            SwitchTurn();
        }
        else
        {
            // Aimed strategy: a further 1 s pause, so 2 s pass in all before anything moves.
            yield return new WaitForSeconds(1);

            // Tries every step 1 enemy-player pair in array order, and the first pair that passes
            // the raycast test attacks. The AttackDone check keeps every later pair from acting,
            // but the loops still run to the end for their debug logs.
            for (int i = 0; i < EnemyPieces.Length; i++)
            {
                for (int j = 0; j < PlayerPieces.Length; j++)
                {
                    if (!AttackDone && GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 1)
                    {
                        // Takes the player's x and z with the attacker's own y, so the ray runs
                        // level at the attacker's height. For example, an attacker at (0,1,0) and
                        // a player at (4,3,3) give a direction of (4,0,3).
                        Vector3 direction = new Vector3(PlayerPieces[j].gameObject.transform.position.x, EnemyPieces[i].gameObject.transform.position.y, PlayerPieces[j].gameObject.transform.position.z) - EnemyPieces[i].gameObject.transform.position;
                        // Collects every collider the ray meets within 50 units along that
                        // direction. RaycastAll gives these hits in no guaranteed order.
                        RaycastHit[] hits = Physics.RaycastAll(EnemyPieces[i].transform.position, direction, 50);
                        // Writes each hit collider's name to the error log, for inspection only.
                        for (int x = 0; x < hits.Length; x++)
                        {
                            Debug.LogError("发生了碰撞");
                            Debug.LogError("被碰撞的物体是：" + hits[x].collider.gameObject.name);
                        }
                        Debug.Log(hits.Length);
                        // A pair qualifies only when exactly two colliders are hit and one of them
                        // is tagged "aijc". Any other count, including zero or three, rejects the
                        // pair.
                        if (hits.Length == 2)
                        {

                            // Both entries are checked because the order of the two hits is not
                            // fixed.
                            if (hits[0].transform.gameObject.tag == "aijc" || hits[1].transform.gameObject.tag == "aijc")
                            {
                                // Inactive pieces never attack or get attacked, although the
                                // raycast above still runs for them.
                                if (PlayerPieces[j].activeInHierarchy && EnemyPieces[i].activeInHierarchy)
                                {
                                    Debug.Log("true");
                                    // Shows the chosen pair in the Scene view as a blue line
                                    // lasting 50 seconds.
                                    Debug.DrawLine(EnemyPieces[i].transform.position, PlayerPieces[j].transform.position, Color.blue, 50);

                                    for (int l = 0; l < EnemyPieces.Length; l++)
                                    {
                                        if (EnemyPieces[i] != EnemyPieces[l])
                                        {
                                            EnemyPieces[l].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                                        }
                                        else
                                        {
                                            EnemyPieces[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                                        }
                                    }
                                    EnemyPieces[i].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));

                                    // Unlike the random path, the aim comes after the line
                                    // appears, with a further 0.4 s before the push.
                                    yield return new WaitForSeconds(0.4f);

                                    // Turns the attacker straight at the player's position, not at
                                    // a scaled offset as the random path does.
                                    EnemyPieces[i].transform.LookAt(PlayerPieces[j].transform.position);

                                    yield return new WaitForSeconds(0.4f);
                                    if (GameOver == false)
                                    {
                                        EnemyPieces[i].gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 8 * 2, ForceMode.VelocityChange);
                                    }
                                    
                                    Manager.CurrentAttacker = EnemyPieces[i];
                                    EnemyPieces[i].gameObject.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
                                    // Set only after both pieces passed the active check, so a
                                    // rejected pair leaves the search going.
                                    AttackDone = true;
                        
                                }
                            }
                        }
                    }
                    // Logged for every pair, including those skipped after an attack has been
                    // made.
                    Debug.Log(".........." + PlayerPieces[j]);
                }
                Debug.Log("//////////////" + EnemyPieces[i]);
            }


            // Same search for step 2. At other steps these loops still run through every pair, but
            // only log, because the CurrentStep test fails.
            for (int i = 0; i < EnemyPieces2.Length; i++)
            {
                for (int j = 0; j < PlayerPieces2.Length; j++)
                {
                    if (!AttackDone && GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 2)
                    {
                        Vector3 direction = new Vector3(PlayerPieces2[j].gameObject.transform.position.x, EnemyPieces2[i].gameObject.transform.position.y, PlayerPieces2[j].gameObject.transform.position.z) - EnemyPieces2[i].gameObject.transform.position;
                        RaycastHit[] hits = Physics.RaycastAll(EnemyPieces2[i].transform.position, direction, 50);
                        for (int x = 0; x < hits.Length; x++)
                        {
                            Debug.LogError("发生了碰撞");
                            Debug.LogError("被碰撞的物体是：" + hits[x].collider.gameObject.name);
                        }
                        Debug.Log(hits.Length);
                        if (hits.Length == 2)
                        {

                            if (hits[0].transform.gameObject.tag == "aijc" || hits[1].transform.gameObject.tag == "aijc")
                            {
                                if (PlayerPieces2[j].activeInHierarchy && EnemyPieces2[i].activeInHierarchy)
                                {
                                    Debug.Log("true");
                                    Debug.DrawLine(EnemyPieces2[i].transform.position, PlayerPieces2[j].transform.position, Color.blue, 50);

                                    for (int l = 0; l < EnemyPieces2.Length; l++)
                                    {
                                        if (EnemyPieces2[i] != EnemyPieces2[l])
                                        {
                                            EnemyPieces2[l].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                                        }
                                        else
                                        {
                                            EnemyPieces2[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                                        }
                                    }
                                    EnemyPieces2[i].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));

                                    yield return new WaitForSeconds(0.4f);

                                    EnemyPieces2[i].transform.LookAt(PlayerPieces2[j].transform.position);

                                    yield return new WaitForSeconds(0.4f);
                                    if (GameOver == false)
                                    {
                                        EnemyPieces2[i].gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 8 * 2, ForceMode.VelocityChange);
                                    }
                                    Manager.CurrentAttacker = EnemyPieces2[i];
                                    EnemyPieces2[i].gameObject.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
                                    AttackDone = true;

                                }
                            }
                        }
                    }
                    Debug.Log(".........." + PlayerPieces2[j]);
                }
                Debug.Log("//////////////" + EnemyPieces2[i]);
            }

            // Same search for step 3. Here the debug line stays visible for 200 seconds instead of
            // 50.
            for (int i = 0; i < EnemyPieces3.Length; i++)
            {
                for (int j = 0; j < PlayerPieces3.Length; j++)
                {
                    if (!AttackDone && GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 3)
                    {
                        Vector3 direction = new Vector3(PlayerPieces3[j].gameObject.transform.position.x, EnemyPieces3[i].gameObject.transform.position.y, PlayerPieces3[j].gameObject.transform.position.z) - EnemyPieces3[i].gameObject.transform.position;
                        RaycastHit[] hits = Physics.RaycastAll(EnemyPieces3[i].transform.position, direction, 50);
                        for (int x = 0; x < hits.Length; x++)
                        {
                            Debug.LogError("发生了碰撞");
                            Debug.LogError("被碰撞的物体是：" + hits[x].collider.gameObject.name);
                        }
                        Debug.Log(hits.Length);
                        if (hits.Length == 2)
                        {

                            if (hits[0].transform.gameObject.tag == "aijc" || hits[1].transform.gameObject.tag == "aijc")
                            {
                                if (PlayerPieces3[j].activeInHierarchy && EnemyPieces3[i].activeInHierarchy)
                                {
                                    Debug.Log("true");
                                    Debug.DrawLine(EnemyPieces3[i].transform.position, PlayerPieces3[j].transform.position, Color.blue, 200);

                                    for (int l = 0; l < EnemyPieces3.Length; l++)
                                    {
                                        if (EnemyPieces3[i] != EnemyPieces3[l])
                                        {
                                            EnemyPieces3[l].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                                        }
                                        else
                                        {
                                            EnemyPieces3[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                                        }
                                    }
                                    EnemyPieces3[i].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));

                                    yield return new WaitForSeconds(0.4f);

                                    EnemyPieces3[i].transform.LookAt(PlayerPieces3[j].transform.position);

                                    yield return new WaitForSeconds(0.4f);
                                    if (GameOver == false)
                                    {
                                        EnemyPieces3[i].gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 8 * 2, ForceMode.VelocityChange);
                                    }
                                    Manager.CurrentAttacker = EnemyPieces3[i];
                                    EnemyPieces3[i].gameObject.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
                                    AttackDone = true;

                                }
                            }
                        }
                    }
                    Debug.Log(".........." + PlayerPieces3[j]);
                }
                Debug.Log("//////////////" + EnemyPieces3[i]);
            }


            // Fallback when no pair passed the raycast test: the same random pick, aim and push as
            // on the path for daguan below 3.
            if (!AttackDone)
            {
          
                if(GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 1)
                {
                    do
                    {
                        attackerIndex = Random.Range(0, EnemyPieces.Length);

                    } while (EnemyPieces[attackerIndex].activeInHierarchy == false && GameOver == false);
                    for (int i = 0; i < EnemyPieces.Length; i++)
                    {
                        if (EnemyPieces[attackerIndex] != EnemyPieces[i])
                        {
                            EnemyPieces[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                        }
                        else
                        {
                            EnemyPieces[attackerIndex].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                        }
                    }
                    EnemyPieces[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));
             
                    yield return new WaitForSeconds(0.7f);
                    do
                    {
                        targetIndex = Random.Range(0, PlayerPieces.Length);

                    } while (PlayerPieces[targetIndex].activeInHierarchy == false && GameOver == false);

                    EnemyPieces[attackerIndex].transform.LookAt((PlayerPieces[targetIndex].transform.position - EnemyPieces[attackerIndex].transform.position) * 500);
                    EnemyPieces[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));
                    yield return new WaitForSeconds(0.4f);
                    if (GameOver == false)
                    {
                        EnemyPieces[attackerIndex].gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 8 * 2, ForceMode.VelocityChange);
                        AttackDone = true;
                    }
                    Manager.CurrentAttacker = EnemyPieces[attackerIndex];
                    EnemyPieces[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
                }
                if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 2)
                {
                    do
                    {
                        attackerIndex = Random.Range(0, EnemyPieces2.Length);

                    } while (EnemyPieces2[attackerIndex].activeInHierarchy == false && GameOver == false);
                    for (int i = 0; i < EnemyPieces2.Length; i++)
                    {
                        if (EnemyPieces2[attackerIndex] != EnemyPieces2[i])
                        {
                            EnemyPieces2[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                        }
                        else
                        {
                            EnemyPieces2[attackerIndex].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                        }
                    }
                    EnemyPieces2[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));
                    yield return new WaitForSeconds(0.7f);
                    do
                    {
                        targetIndex = Random.Range(0, PlayerPieces2.Length);

                    } while (PlayerPieces2[targetIndex].activeInHierarchy == false && GameOver == false);

                    EnemyPieces2[attackerIndex].transform.LookAt((PlayerPieces2[targetIndex].transform.position - EnemyPieces2[attackerIndex].transform.position) * 500);
                    EnemyPieces2[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));
                    yield return new WaitForSeconds(0.4f);
                    if (GameOver == false)
                    {
                        EnemyPieces2[attackerIndex].gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 8 * 2, ForceMode.VelocityChange);
                    }
                    Manager.CurrentAttacker = EnemyPieces2[attackerIndex];
                    EnemyPieces2[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
                }
                if (GameObject.Find("Main Camera").GetComponent<WaypointMover>().CurrentStep == 3)
                {
                    do
                    {
                        attackerIndex = Random.Range(0, EnemyPieces3.Length);

                    } while (EnemyPieces3[attackerIndex].activeInHierarchy == false && GameOver == false);
                    for (int i = 0; i < EnemyPieces3.Length; i++)
                    {
                        if (EnemyPieces3[attackerIndex] != EnemyPieces3[i])
                        {
                            EnemyPieces3[i].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = false;
                        }
                        else
                        {
                            EnemyPieces3[attackerIndex].gameObject.transform.Find("diquan").GetComponent<SpriteRenderer>().enabled = true;
                        }
                    }
                    EnemyPieces3[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));
                    yield return new WaitForSeconds(0.7f);
                    do
                    {
                        targetIndex = Random.Range(0, PlayerPieces3.Length);

                    } while (PlayerPieces3[targetIndex].activeInHierarchy == false && GameOver == false);
                    EnemyPieces3[attackerIndex].transform.LookAt((PlayerPieces3[targetIndex].transform.position - EnemyPieces3[attackerIndex].transform.position) * 500);
                    EnemyPieces3[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 2));
                    yield return new WaitForSeconds(0.4f);
                    if (GameOver == false)
                    {
                        EnemyPieces3[attackerIndex].gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 8 * 2, ForceMode.VelocityChange);
                    }
                    Manager.CurrentAttacker = EnemyPieces3[attackerIndex];
                    EnemyPieces3[attackerIndex].gameObject.GetComponent<LineRenderer>().SetPosition(1, Vector3.zero);
                }

            }
            // Reached on both the aimed path and the fallback path, so the turn goes back to
            // honfan after one enemy move.
            SwitchTurn();
        }


    }
}
