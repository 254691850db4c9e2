/*
 * Drives an object through three steps from Waypoints[0] toward Waypoints[2], switching
 * GameManager.Manager.StagePanels and the "xzjt" indicator as each step completes. Each
 * AdvanceSequence call starts a coroutine that waits three seconds, applies the step for
 * CurrentStep, then after one more second increments CurrentStep. Update does the movement from
 * the MoveToFirstPoint and MoveToSecondPoint flags and shows a marker for each step reached. While
 * CheckPending is set, Update reads the lx1 and lx2 images under "hfmz" and "lfmz" to show the
 * result panels in AI mode, or otherwise a prompt with a matching sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class WaypointMover : MonoBehaviour
{
    /// <summary>
    /// Needs at least three entries: index 0 is the start, and 1 and 2 are the targets of the two
    /// moves.
    /// </summary>
    public Vector3[] Waypoints;
    public bool MoveToFirstPoint;
    public bool MoveToSecondPoint;
    public bool Finished;
    /// <summary>
    /// Holds whole step numbers from 1 to 4; the exact equality comparisons hold because the value
    /// only ever changes by adding 1.
    /// </summary>
    public float CurrentStep=1;
    public float speed=5;
    public GameObject VictoryPanel;
    public GameObject DefeatPanel;
    public GameObject PromptPanel;
    /// <summary>
    /// Needs three entries, one per step; Sprites needs two, the first used for the "hfmz" result
    /// and the second for "lfmz".
    /// </summary>
    public GameObject[] Markers;
    public Sprite[] Sprites;
    public bool CheckPending;
    // Start is called before the first frame update
    void Start()
    {
        // In AI mode the result panels start hidden and are only shown from Update once
        // CheckPending is set.
        if(GameObject.Find("GameManager").GetComponent<GameManager>().AiMode)
        {
            VictoryPanel.SetActive(false);
            DefeatPanel.SetActive(false);
        }
        this.gameObject.transform.position = Waypoints[0];
        CurrentStep = 1;
        if (this.PromptPanel!=null)
        {
            this.PromptPanel.SetActive(false);
        }
        this.Markers[0].SetActive(false);
        this.Markers[1].SetActive(false);
        this.Markers[2].SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Markers are switched on but never off here, so by step 3 all three are visible.
        if (CurrentStep == 1)
        {
            this.Markers[0].SetActive(true);
        }
        if(CurrentStep == 2)
        {
            this.Markers[1].SetActive(true);
        }
        if (CurrentStep == 3)
        {
            this.Markers[2].SetActive(true);
        }
        if (CheckPending)
        {
            if (GameManager.Manager.AiMode)
            {
                if(GameObject.Find("Canvas").transform.Find("hfmz").transform.Find("lx1").GetComponent<Image>().enabled && GameObject.Find("Canvas").transform.Find("hfmz").transform.Find("lx2").GetComponent<Image>().enabled)
                {
                    VictoryPanel.SetActive(true);
                }
                // Both checks run independently, so if both sides have lx1 and lx2 enabled, both
                // panels show.
                if (GameObject.Find("Canvas").transform.Find("lfmz").transform.Find("lx1").GetComponent<Image>().enabled && GameObject.Find("Canvas").transform.Find("lfmz").transform.Find("lx2").GetComponent<Image>().enabled)
                {
                    DefeatPanel.SetActive(true);
                }
            }
            if (!GameManager.Manager.AiMode)
            {
                PromptPanel.SetActive(true);
                if (GameObject.Find("Canvas").transform.Find("hfmz").transform.Find("lx1").GetComponent<Image>().enabled && GameObject.Find("Canvas").transform.Find("hfmz").transform.Find("lx2").GetComponent<Image>().enabled)
                {
                    this.PromptPanel.gameObject.transform.Find("slf").gameObject.GetComponent<Image>().sprite = Sprites[0];
                }
                // This runs after the "hfmz" check, so when both sides qualify, the sprite ends as
                // Sprites[1].
                if (GameObject.Find("Canvas").transform.Find("lfmz").transform.Find("lx1").GetComponent<Image>().enabled && GameObject.Find("Canvas").transform.Find("lfmz").transform.Find("lx2").GetComponent<Image>().enabled)
                {
                    this.PromptPanel.gameObject.transform.Find("slf").gameObject.GetComponent<Image>().sprite = Sprites[1];
                }
            }

        }
        if(MoveToFirstPoint == true)
        {
            // Lerp with factor deltaTime × speed closes a fixed share of the remaining distance
            // each frame, about 8% at speed 5 and 60 frames per second. The object therefore slows
            // as it nears the waypoint and does not land on it exactly.
            this.gameObject.transform.position = Vector3.Lerp(this.gameObject.transform.position, Waypoints[1], Time.deltaTime * speed);
        }
        // The second move pauses while CheckPending is set and resumes once it is cleared.
        if(MoveToSecondPoint == true&&CheckPending==false)
        {
            this.gameObject.transform.position = Vector3.Lerp(this.gameObject.transform.position, Waypoints[2], Time.deltaTime * speed);
        }
    }
     public void AdvanceSequence()
    {
        if(CurrentStep == 1)
        {
            // CurrentStep only changes when the coroutine finishes, so another call within those
            // four seconds starts a second coroutine that also advances the step. From step 4 on,
            // calls do nothing.
            StartCoroutine(DelayedAdvance());
        }
        if(CurrentStep == 2 && CheckPending == false)
        {
            StartCoroutine(DelayedAdvance());
            GameManager.Manager.honfan = true;
            GameManager.Manager.difan = false;
        }
        if(CurrentStep == 3)
        {
            StartCoroutine(DelayedAdvance());
        }
    }
    /// <summary>
    /// The step to apply is read after the three-second wait, not when AdvanceSequence was called.
    /// If CheckPending became true in the meantime, step 2's actions are skipped, but the step
    /// still advances.
    /// </summary>
    IEnumerator DelayedAdvance()
    {
        yield return   new WaitForSeconds(3);
        if (CurrentStep == 1)
        {
            GameManager.Manager.StagePanels[0].SetActive(false);
            GameManager.Manager.StagePanels[1].SetActive(true);          
            // Moves "xzjt" horizontally to the x of "hfmz" while keeping its own y and z.
            GameObject.Find("Canvas").transform.Find("xzjt").transform.position = new Vector3(GameObject.Find("Canvas").transform.Find("hfmz").transform.position.x, GameObject.Find("Canvas").transform.Find("xzjt").transform.position.y, GameObject.Find("Canvas").transform.Find("xzjt").transform.position.z);
            MoveToFirstPoint = true;
        }
        if (CurrentStep == 2&&CheckPending==false)
        {
            // Clearing MoveToFirstPoint stops the two Lerps from pulling the object toward
            // different waypoints in the same frame.
            MoveToFirstPoint = false;
            MoveToSecondPoint = true;
            GameManager.Manager.StagePanels[0].SetActive(false);
            GameManager.Manager.StagePanels[1].SetActive(false);
            GameManager.Manager.StagePanels[2].SetActive(true);
            GameObject.Find("Canvas").transform.Find("xzjt").transform.position = new Vector3(GameObject.Find("Canvas").transform.Find("hfmz").transform.position.x, GameObject.Find("Canvas").transform.Find("xzjt").transform.position.y, GameObject.Find("Canvas").transform.Find("xzjt").transform.position.z);
        }
        if (CurrentStep == 3)
        {
            Finished = true;
            MoveToFirstPoint = false;
            MoveToSecondPoint = false;
            GameObject.Find("Canvas").transform.Find("xzjt").transform.position = new Vector3(GameObject.Find("Canvas").transform.Find("hfmz").transform.position.x, GameObject.Find("Canvas").transform.Find("xzjt").transform.position.y, GameObject.Find("Canvas").transform.Find("xzjt").transform.position.z);
        }
        yield return new WaitForSeconds(1);
        
            GameManager.Manager.GameOver = false;
            // This runs for every step after the one-second pause, so the markers and the next
            // AdvanceSequence branch only switch over here.
            CurrentStep = CurrentStep+1;
            GameManager.Manager.honfan = true;
            GameManager.Manager.difan = false;
    }
}
