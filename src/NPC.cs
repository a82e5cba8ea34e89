/*
 * Empty MonoBehaviour component whose Start and Update callbacks have no body.
 */
using UnityEngine;

public class NPC : MonoBehaviour
{
    void Start()
    {
        
    }

    
    void Update()
    {
        
    }
}
