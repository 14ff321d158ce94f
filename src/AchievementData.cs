/*
 * Holds one achievement's display texts and unlock condition; SetToComplete flags it done and sets
 * the trophy sprite to opaque white.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AchievementData : MonoBehaviour
{
    public TextMeshPro nameOfAchievement;
    public TextMeshPro textInside;
    public tk2dSprite trophy;
    public bool isCompleted = false;
    public int condition = 0;

    public void SetToComplete()
    {
        isCompleted = true;
        trophy.color = new Color(1, 1, 1, 1);
    }
}
