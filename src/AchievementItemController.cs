/*
 * Fills one row of the achievement list from its assigned Achievement and the player's saved
 * progress counts. It does this on enable and whenever RefreshView is called. The unlocked flag is
 * set from outside and only chooses the icon and the title colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementItemController : MonoBehaviour
{
    [SerializeField] private Image icon;
    [SerializeField] private Text titleLabel;
    [SerializeField] private Text descriptionLabel;
    [SerializeField] private Text progressLabel;
    public bool unlocked;
    public Achievement achievement;

    void OnEnable()
    {
        RefreshView();
    }

    public void RefreshView()
    {
        titleLabel.text = achievement.Name;
        descriptionLabel.text = achievement.Description;
        // Only multi-step achievements show a count; a target of 1 or less leaves the progress
        // label blank.
        if(achievement.TargetValue > 1)
        {
            // An ID with no entry in the progress map yet shows as zero, e.g. "0/10" for a target
            // of 10.
            if(Manager.PlayerProgress.AchievementProgress.ContainsKey(achievement.ID))
            {
                progressLabel.text = Manager.PlayerProgress.AchievementProgress[achievement.ID].ToString() + "/" + achievement.TargetValue.ToString();
            }
            else
            {
                progressLabel.text = "0/" + achievement.TargetValue.ToString();
            }
            
        }
        else
        {
            progressLabel.text = string.Empty;
        }

        if (unlocked)
        {
            icon.sprite = achievement.IconComplete;
            titleLabel.color = Color.yellow;
        }
        else
        {
            icon.sprite = achievement.IconIncomplete;
            titleLabel.color = Color.white;
        }
    }
}
