/*
 * Shrinks and spins a prop out of view with SetHide, then deactivates it. When disabled, it undoes
 * all of that: it stops the spin and restores rotation, scale, collider and the hidden child, so
 * the prop can be shown again intact.
 */
using UnityEngine;
using DG.Tweening;

public class PropHide : MonoBehaviour {
	public Transform hideSon;
	void OnDisable(){
		transform.DOKill (false);
		transform.localEulerAngles = Vector3.zero;
		if(hideSon!=null){
			hideSon.gameObject.SetActive (true);
		}
		
		transform.localScale = Vector3.one;
		GetComponent<Collider> ().enabled = true;
	}
	public void SetHide(){
		if(hideSon!=null){
			hideSon.gameObject.SetActive (false);
		}
		GetComponent<Collider> ().enabled = false;
		transform.DOScale (Vector3.zero, 1).OnComplete(() => {
			gameObject.SetActive (false);
		});
		// The spin loops forever; only the DOKill in OnDisable stops it, after the scale tween has
		// deactivated the object.
		transform.DOLocalRotate (new Vector3 (360,0,0), 0.1f, RotateMode.FastBeyond360).SetEase (Ease.Linear).SetLoops (-1, LoopType.Restart);
	}
}
