/*
 * Screen shown when the player has no clan. Its help button opens GAMESTATE.videoClan as a URL,
 * and ClickHelp plays a help animation that hides itself after 24 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UINoClan : MonoBehaviour
{

    public static UINoClan instance;
    public bool isShowHelp;
    public Button btnCreate;
    public Button btnJoin, btnHelp;
    public Animator animHelp;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        btnHelp.onClick.AddListener(ClickHlepNew);
    }
    IEnumerator WaitStopHelp()
    {
        yield return new WaitForSeconds(24);
        isShowHelp = false;
        animHelp.SetBool("isShow", false);
    }
    public void ClickHelp()
    {
        Debug.Log("Help");
        // isShowHelp blocks repeat clicks while the animation is showing, so only one hide
        // coroutine runs at a time.
        if (!isShowHelp)
        {
            animHelp.SetBool("isShow", true);
            StartCoroutine(WaitStopHelp());
            isShowHelp = true;
        }
    }

    void ClickHlepNew()
    {
        Application.OpenURL(GAMESTATE.videoClan);
    }
}
