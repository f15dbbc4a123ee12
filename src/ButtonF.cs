/*
 * When the mouse is pressed on this object's collider, it waits 0.4 seconds and then spawns
 * effectToPlay at effectPos with no rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonF : MonoBehaviour
{
    public Transform effectToPlay;
    public Vector3 effectPos;
    void OnMouseDown()
    {
        StartCoroutine(PlayEffect());
    }

    IEnumerator PlayEffect()
    {
        yield return new WaitForSeconds(0.4f);
        Instantiate(effectToPlay, effectPos, Quaternion.identity);
    }
}
