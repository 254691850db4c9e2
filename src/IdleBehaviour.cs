/*
 * Start, Update and CheckDistance all have empty bodies, so attaching this changes no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class IdleBehaviour : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void CheckDistance()
    {
        
    }
}
