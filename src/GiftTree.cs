/*
 * Holds a tree level and experience values; Start, Update and ReciveEXP have empty bodies, so none
 * of them change state.
 */
using UnityEngine;

public class GiftTree : MonoBehaviour
{
    public int TreeLevel;
    public float MaxEXP;
    public float CurrentEXP;    
    

    void Start()
    {
        
    }

    
    void Update()
    {
        
    }

    public void ReciveEXP(float exp)
    {

    }
}
