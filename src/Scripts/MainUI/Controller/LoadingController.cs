/*
 * Starts loading one scene asynchronously on Start and shows the progress as this object's Image
 * fill amount. The scene is picked by the first set flag in the order endless, boss, multi,
 * fourPlayer, tournament, isEvent, isArena, isClan, else Level; GAMESTATE.isPvP becomes true only
 * for multi, fourPlayer and arena.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour
{
    private AsyncOperation checkLoad;
    private Image imageUi;
    public bool endless;
    public bool boss, multi,fourPlayer,tournament,isEvent,isArena,isClan;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an Image on the same object; Update writes its fill every frame.
        this.imageUi = this.GetComponent<Image>();
        if (endless)
        {
            checkLoad = SceneManager.LoadSceneAsync("EndLess");
            GAMESTATE.isPvP = false;
        }
        else if (boss)
        {
            checkLoad = SceneManager.LoadSceneAsync("BossCampaign");
            GAMESTATE.isPvP = false;
        }
        else if (multi)
        {
            checkLoad = SceneManager.LoadSceneAsync("MultiPlayerGame");
            ItemManager.isLoadingMulti = true;
            GAMESTATE.isPvP = true;
        }
        else if (fourPlayer)
        {
            checkLoad = SceneManager.LoadSceneAsync("4PlayerGame");
            GAMESTATE.isPvP = true;
        }
        else if (tournament)
        {
            checkLoad = SceneManager.LoadSceneAsync("GameTournament");
            GAMESTATE.isPvP = false;
        }
        else if (isEvent)
        {
            checkLoad = SceneManager.LoadSceneAsync("LevelEvent");
            GAMESTATE.isPvP = false;
        }
        else if(isArena)
        {
            checkLoad = SceneManager.LoadSceneAsync("ArenaHome");
            GAMESTATE.isPvP = true;
        }
        else if (isClan)
        {
            checkLoad = SceneManager.LoadSceneAsync("ClanHome");
            GAMESTATE.isPvP = false;
        }
        else
        {
            checkLoad = SceneManager.LoadSceneAsync("Level");
            GAMESTATE.isPvP = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Start runs before the first Update, so checkLoad is set by then. progress stops near 0.9
        // before the scene activates, so the bar reaches 1 only once isDone.
        if (!checkLoad.isDone)
        {
            imageUi.fillAmount = checkLoad.progress;
        }
        else
        {
            imageUi.fillAmount = 1;
        }
    }
}
