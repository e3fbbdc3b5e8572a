/*
 * Fills the content transform with one achievement item per group, replacing any items already
 * there. Setup stores the list and rebuilds it, and each new instance gets its group through its
 * own Setup.
 */
using System.Collections.Generic;
using MQ.Data;
using MQ.View;
using UnityEngine;


    public class AchievementSelectedView : MonoBehaviour {

        [SerializeField]
        private Transform content;

        [SerializeField]
        private AchievementSelectedItem achievementItemPrefab;

        private List<AchievementGroup> achievements;

        
        public void Setup(List<AchievementGroup> achievements)
        {
            this.achievements = achievements;
            initializeList(achievements);
        }

        private void clearAchievementItems()
        {
            // Destroy only takes effect at the end of the frame, so childCount does not shrink
            // while this loop runs and every old child is reached. The old children still exist
            // for the rest of the frame.
            for (int i = 0; i < content.childCount; i++)
            {
                Destroy(content.GetChild(i).gameObject);
            }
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
            // Each item takes this view's GameObject name, not the name of its achievement.
            newItem.name = this.name;
            newItem.transform.SetParent(content);
            newItem.transform.localScale = Vector3.one;
            newItem.transform.localPosition = Vector3.one;
            newItem.SetActive(true);
            
            // The item's own component does the per-achievement display.
            newItem.GetComponent<AchievementSelectedItem>().Setup(achievement);

        }
    }
