/*
 * On Awake caches its own GameObject's Button and Image sprite; code is not set here.
 */
using UnityEngine;
using UnityEngine.UI;

public class Emotion : MonoBehaviour
{
    public Button button;
    public string code;
    public Sprite sprite;

    void Awake()
    {
        button = GetComponent<Button>();
        sprite = GetComponent<Image>().sprite;
    }
}
