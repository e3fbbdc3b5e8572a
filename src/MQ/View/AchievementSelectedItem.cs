/*
 * Shows an achievement group's name on its Text and nothing else.
 */
using MQ.Data;
using UnityEngine;
using UnityEngine.UI;

namespace MQ.View;

public class AchievementSelectedItem : MonoBehaviour
{
    [SerializeField]
    private Text nameText;

    public void Setup(AchievementGroup group)
    {
        nameText.text = group.name;
    }
}
