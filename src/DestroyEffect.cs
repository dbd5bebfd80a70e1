/*
 * Destroys this game object seven seconds after the component starts, using a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DestroyEffect : MonoBehaviour {

    void Start () {
        StartCoroutine(DestroyObject());
    }
    IEnumerator DestroyObject() {
        yield return new WaitForSeconds(7.0f);
        Object.Destroy(gameObject);
    }
    
}
