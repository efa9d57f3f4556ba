/*
 * Watches for the letters S T A R L I G H T typed in order and then sets Character3.starlight. A
 * flag turns on only once the one before it is on, and a wrong key does not reset progress.
 */
using UnityEngine;

public class Cheat : MonoBehaviour
{
    bool s,t,a,r,l,i,g,h,t2;

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.S))
            s = true;
        if(s && Input.GetKeyDown(KeyCode.T))
            t = true;
        if(t && Input.GetKeyDown(KeyCode.A))
            a = true;
        if(a && Input.GetKeyDown(KeyCode.R))
            r = true;
        if(r && Input.GetKeyDown(KeyCode.L))
            l = true;
        if(l && Input.GetKeyDown(KeyCode.I))
            i = true;
        if(i && Input.GetKeyDown(KeyCode.G))
            g = true;
        if(g && Input.GetKeyDown(KeyCode.H))
            h = true;
        if(h && Input.GetKeyDown(KeyCode.T))
            t2 = true;
        
        // This fires only when all nine flags are set; the second T has its own flag. Clearing the
        // flags lets the sequence be typed again.
        if(s && t && a && r && l && i && g && h && t2) {
            // Cheating triggered Starlight
            Character3.starlight = true;
            // Restart flags
            s = false;
            t = false;
            a = false;
            r = false;
            l = false;
            i = false;
            g = false;
            h = false;
            t2 = false;
        }
    }
}
