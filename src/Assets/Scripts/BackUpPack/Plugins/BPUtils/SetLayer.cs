/*
 * Applies a sorting layer and order to this object's renderer, and can destroy the object after
 * timeLife seconds.
 */
using UnityEngine;

public class SetLayer : MonoBehaviour
{
    public int   orderLayer  = 0;
    public string layerName  ;
    public float timeLife    = 0;
    public bool dontDes      = false;

    void Start()
    {
		// The particle-system branch sets the same GameObject's Renderer as the other branch,
		// reached through the ParticleSystem component.
		if(GetComponent<ParticleSystem> () != null){
			GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingLayerName = layerName;
			GetComponent<ParticleSystem> ().GetComponent<Renderer> ().sortingOrder = orderLayer;
		}else{
        	GetComponent<Renderer>().sortingLayerName = layerName;
        	GetComponent<Renderer>().sortingOrder = orderLayer;

		}
        

        if(timeLife > 0)
        {
            // Nothing is scheduled when timeLife is 0 or less.
            Invoke("Des",timeLife);
        }
    }

    void Des()
    {
        // dontDes is checked when Des runs, not when it is scheduled, so changing it before
        // timeLife ends still prevents the destroy.
        if (dontDes)
            return;
        
        Destroy(gameObject);
    }
}
