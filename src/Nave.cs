/*
 * Counts hits on one ship and caps the count at maxPezzi. When the count reaches the cap, or when
 * a forced sink is requested, the ship is marked sunk and its first child renderer turns black.
 */
using UnityEngine;
using System.Collections.Generic;

public class Nave : MonoBehaviour {

    public int maxPezzi;
    public bool affondata;
    public int pezziColpiti;

    public List<Cella> celle = new List<Cella>();

    public void IncrementaPezziColpiti(){
        pezziColpiti++;
        // With maxPezzi at 3, the third call sets the sunk flag. Any later call clamps the count
        // back to 3 and repaints the renderer black again.
        if(pezziColpiti>=maxPezzi){
            pezziColpiti=maxPezzi;
            affondata=true;
            gameObject.GetComponentInChildren<Renderer>().material.color=Color.black;
        }
    }

    public bool Affondata(){
        return affondata;
    }

    public void AffondoForzato()
    {
        pezziColpiti = maxPezzi;
        affondata = true;
        gameObject.GetComponentInChildren<Renderer>().material.color = Color.black;
    }
    
}
