/*
 * Builds a scrollable list of achievement items and keeps a reference to each one, so all their
 * info popups can be closed at once. Zenject injects the analytics service before Start, and Start
 * reports that the view opened. Every frame, Update shows or hides the edge shadow from the
 * content's horizontal scroll offset. Setup must be called to fill the list, and each item
 * receives the profile view and this view.
 */
using System.Collections.Generic;
using MQ.Data;
using MQ.Managers;
using MQ.Service;
using MQ.View;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class AchievementsView : MonoBehaviour {

    [SerializeField]
    private Image shadow;

    [SerializeField]
    private RectTransform content;

    [SerializeField]
    private RectTransform scrollviewRT;

    [SerializeField]
    private AchievementItem achievementItemPrefab;

    [SerializeField]
    private ScrollRect scrollRect;


    private List<AchievementGroup> achievements;
    private List<AchievementItem> achievementsList = new List<AchievementItem>();
    private ProfileView profileView;
    private AnalyticsService analyticsService;


    /// <summary>
    /// Zenject calls this injection method. Start uses analyticsService right away, so the view has
    /// to be created or injected through the container.
    /// </summary>
    [Inject]
    private void construct(AnalyticsService analyticsService)
    {
        this.analyticsService = analyticsService;
    }

    
    private void Start()
    {
        analyticsService.AchievementsViewOpened();
    }

    private void Update()
    {
        if(content != null)
        {
            // The shadow appears only after the content has scrolled more than 7 units left. For
            // example, x = -8 shows it, while x = -7 or x = 0 hides it.
            if (content.anchoredPosition.x < -7)
                shadow.gameObject.SetActive(true);
            else
                shadow.gameObject.SetActive(false);

        }

        initIphoneXView();

    }

    private void initIphoneXView()
    {
    }

    public void Setup(List<AchievementGroup> achievements, ProfileView profileView)
    {
        this.profileView = profileView;
        this.achievements = achievements;
        initializeList(achievements);
    }

    private void clearAchievementItems()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            Destroy(content.GetChild(i).gameObject);
        }
        // The tracking list is emptied along with the children. Otherwise
        // ClearAchievementsPopusInfoViews would still reach items that were destroyed.
        achievementsList.Clear();
    }

    private void initializeList(List<AchievementGroup> achievements)
    {
        clearAchievementItems();
        for (int i = 0; i < achievements.Count; i++)
        {
            InitializeNewItem(achievements[i]);
        }

    }

    private void InitializeNewItem(AchievementGroup achievement)
    {
        GameObject newItem = GameObject.Instantiate(achievementItemPrefab.gameObject);
        newItem.name = this.name;
        newItem.transform.SetParent(content);
        newItem.transform.localScale = Vector3.one;
        newItem.transform.localPosition = Vector3.one;
        newItem.SetActive(true);
        // The item gets the profile view and this view. Setup must therefore run before the list
        // is built, or the items receive a null profileView.
        newItem.GetComponent<AchievementItem>().Setup(achievement, profileView, this);

        // Items are tracked here because ClearAchievementsPopusInfoViews works from this list, not
        // from the content's children.
        achievementsList.Add(newItem.GetComponent<AchievementItem>());

    }

    /// <summary>
    /// Closes the info popup on every item currently tracked. This is a no-op before Setup or on an
    /// empty list.
    /// </summary>
    public void ClearAchievementsPopusInfoViews()
    {
        for (int i = 0; i < achievementsList.Count; i++)
        {
            achievementsList[i].SetInfoPopupState(false);
        }
    }
}
