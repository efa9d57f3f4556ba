/*
 * Relays equipment input to UnityEvents wired in the Inspector. The use and button-release events
 * fire only while the object has a parent or is Character3.ItemPlayerCarry. Aim fires its event
 * every time and ignores the direction passed in.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

internal class Equip : MonoBehaviour {
    public EquipmentEvent OnEquipmentUse;
    public EquipmentEvent OnEquipmentButtonRelease;
    public EquipmentEvent OnEquipAim;
    public EquipmentEvent RestartDelayTimer;
    public EquipmentEvent DashAttack;

    public void Aim(Vector3 targetDirection) {
        OnEquipAim.Invoke();
    }

    public void EquipAction() {
        if (transform.parent != null || Character3.ItemPlayerCarry == gameObject) {
            OnEquipmentUse.Invoke();
        }
    }

    public void EquipAction2() {
        if (transform.parent != null || Character3.ItemPlayerCarry == gameObject) {
            OnEquipmentButtonRelease.Invoke();
        }
    }

    /// <summary>
    /// Serializable so these events can be set up in the Inspector.
    /// </summary>
    [Serializable]
    public class EquipmentEvent : UnityEvent {
    }
}
