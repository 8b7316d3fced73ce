/*
 * Keeps a running score for the scene as a singleton component. The score is reset to 0 in Start,
 * and AddPoint adds to it and redraws it.
 */
using UnityEngine;
using UnityEngine.UI;
using Localization;

public class Score : Singleton<Score>
{

    public int score;
    public Text mesh;
    public Text txtScore;
    // Use this for initialization
    void Start()
    {
        score = 0;
        // Both Text fields are optional, and each is null-checked before it is written.
        if (txtScore != null)
            txtScore.text = LocalizationManager.Instance.GetLocalizedValue("title_score") + ":";
        if(mesh != null)
            mesh.text = score.ToString();
    }

    public void UpdateScore()
    {
        if (mesh != null)
            mesh.text = score.ToString();
    }

    public void AddPoint(int point)
    {
        score += point;
        UpdateScore();
    }
}
