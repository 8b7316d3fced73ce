/*
 * Holds inspector-assigned UI references for one quest row: name text, claim button with its label
 * and animator, and a progress image.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestItem : MonoBehaviour {
    #region Text
    public Text txtNameQuest;
    #endregion
    #region Button
    public Button btnClaim;
    #endregion
    #region Text Claim
    public Text txtClaim;
    #endregion
    #region Process
    public Image imgProgress;
    #endregion
    #region Anim
    public Animator animClaim;
    #endregion
}
