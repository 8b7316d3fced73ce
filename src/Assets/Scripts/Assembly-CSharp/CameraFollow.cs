/*
 * Camera helper: Start resets Time.timeScale to 1 and sets the NewGame flag. ShakeCamera shakes
 * the camera's position for one second with strength 0.5 and calls Player.Instance.Invisiable.
 */
using UnityEngine;
using DG.Tweening;


[RequireComponent(typeof(Camera))]
public class CameraFollow : MonoBehaviour
{
    Transform mTransform;
    public bool resetData;
    bool succsess;

    private void Awake()
    {
        mTransform = transform;
    }

    void Start() {
        Time.timeScale = 1;
        if (PlayerPrefs.GetInt("NewGame", 0) == 0)
        {
            PlayerPrefs.SetInt("NewGame", 1);
        }
    }
    
    public void ShakeCamera()
    {
        mTransform.DOShakePosition(1, 0.5f);
        Player.Instance.Invisiable();
    }
    void ResetAllData()
    {
        PlayerPrefs.DeleteAll();

        PlayerPrefs.SetInt("Begin", 1);
    }

   
}
