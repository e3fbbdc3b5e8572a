/*
 * Fills one achievement row from a group and starts it with the info popup hidden. Its button
 * first calls the view's ClearAchievementsPopusInfoViews and then opens this row's popup, so the
 * clicked row ends open.
 */
using MQ.Data;
using UnityEngine;
using UnityEngine.UI;

namespace MQ.View;

public class AchievementItem : MonoBehaviour
{
    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Button button;

    [SerializeField]
    private GameObject infoPopup;

    [SerializeField]
    private Text descriptionText;

    public void Setup(AchievementGroup group, ProfileView profileView, AchievementsView achievementsView)
    {
        nameText.text = group.name;
        descriptionText.text = group.description;
        SetInfoPopupState(false);
        // AddListener adds rather than replaces, so a second Setup on the same row makes each
        // click run both handlers.
        button.onClick.AddListener(delegate
        {
            achievementsView.ClearAchievementsPopusInfoViews();
            SetInfoPopupState(true);
        });
    }

    public void SetInfoPopupState(bool state)
    {
        infoPopup.SetActive(state);
    }
}
