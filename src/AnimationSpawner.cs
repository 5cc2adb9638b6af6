using UnityEngine;

/* Creates an instance of a prefab animation and parents it to the object this script is attached to.
 */
public class AnimationSpawner : MonoBehaviour {

	public GameObject animationPrefab;

	private GameObject animationInstance;
	
	void Start () {
		if(animationPrefab != null && animationInstance == null) {
			// Reset scale, position and layer after parenting so the instance sits at this
			// object's origin and renders with it.
			animationInstance = Instantiate(animationPrefab) as GameObject;
			
			animationInstance.transform.parent = transform;
			animationInstance.transform.localScale = Vector3.one;
			animationInstance.transform.localPosition = Vector3.zero;

			animationInstance.layer = gameObject.layer;
		}
	}
}
