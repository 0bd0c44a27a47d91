/*
 * Once enabled, clears the shared cover flag and hides itself after offcover seconds.
 */
using UnityEngine;

public class OnOffCover : MonoBehaviour {


    public int offcover = 7;


	void OnEnable () {

        Invoke("Off", offcover);



	}


    void Off()
    {
        Done_GameController.Instance.cover = false;
        gameObject.SetActive(false);
    }

}
