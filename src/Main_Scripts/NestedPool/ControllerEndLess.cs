using UnityEngine;

public class ControllerEndLess : MonoBehaviour
{
    public GameObject[] listUser;

    // Start is called before the first frame update
    void Start()
    {
        // Enables one slot per ENDLESS entry, so listUser needs at least GAMESTATE.ENDLESS.Count
        // elements.
        for(int i =0;i< GAMESTATE.ENDLESS.Count; i++){
            listUser[i].SetActive(true);
        }
    }


    
}
