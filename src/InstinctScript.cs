/*
 * Sets the static Character3.instinct flag to true whenever a collider enters this trigger and its
 * name contains or equals one of the listed shard, icicle or enemy beam names.
 */
using UnityEngine;
 
public class InstinctScript : MonoBehaviour
{
    private void OnTriggerEnter(Collider col)
    {
        if (col.name.Contains("PhoenixShard") || 
            col.name.Contains("OrionShard") ||
            col.name.Contains("ScutumIcicle") ||
            col.name.Contains("VulpeculaShard") ||
            col.name.Contains("EnemyBeam") ||
            col.name.Contains("EnemyBeamBLUE") ||
            col.name.Contains("EnemyBeamNoColor") ||
            col.name == "EnemyBeamRED(Clone)" ||
            col.name == "EnemyBeamBLUE(Clone)" ||
            col.name == "EnemyBeamGREEN(Clone)" ||
            col.name == "EnemyBeamNoColor(Clone)")
        {
            // This class only sets the flag and never clears it.
            Character3.instinct = true;
            return;
        }
    }
}
