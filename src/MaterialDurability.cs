/*
 * Shows an obstacle's wear through its material: each hit from a DFQZ or WFQZ piece steps the
 * index down.
 */
using UnityEngine;

public class MaterialDurability : MonoBehaviour
{
    public Material[] MaterialStages;
    public int CurrentMaterialIndex = 2;
    // Start is called before the first frame update
    void Start()
    {
       this.gameObject.GetComponent<Renderer>().material = MaterialStages[CurrentMaterialIndex];
    }

    private void OnCollisionEnter(Collision coll)
    {
        if (coll.gameObject.tag == "DFQZ" || coll.gameObject.tag == "WFQZ")
        {
            // Starting from 2, hits take the index to 1 and then 0, and the third hit destroys the
            // obstacle. Destroy is deferred, so the clamp keeps the lookup below in range.
            if (CurrentMaterialIndex <= 0)
            {
                Destroy(this.gameObject);
            }

            CurrentMaterialIndex--;
            if (CurrentMaterialIndex < 0)
            {
                CurrentMaterialIndex = 0;
            }
           this.gameObject.GetComponent<Renderer>().material = MaterialStages[CurrentMaterialIndex];
        }   
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
