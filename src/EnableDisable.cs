/*
 * Hides an object's renderers and collider once no camera sees it, and shows them again when it
 * comes back into view.
 */
using UnityEngine;
using System.Collections;

public class EnableDisable : MonoBehaviour {
    private bool isVisible = true;
    
    void Start () {
        
    }
    void OnBecameVisible () {
        ChangeVisibility(true);
    }   
    void OnBecameInvisible () {
        StartCoroutine(ConfirmChangeVisibility());
        
    }
    
    IEnumerator ConfirmChangeVisibility() {
        yield return new WaitForSeconds(0.5f);
        // The check after the delay means an object that returns to view within half a second is
        // never hidden.
        if(!renderer.isVisible){
           ChangeVisibility(false);
        }
    }
    
    void ChangeVisibility(bool visible) {
        if (isVisible != visible) {
            isVisible = visible;
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
            foreach (var r in renderers) {
                r.enabled = visible;
            }
            collider.enabled = visible;
        }
        
        // GetComponentsInChildren also returns this object's own renderer, so the loop may turn it
        // off; this line switches it back on after every call.
        renderer.enabled = true;
    }
}
