/*
 * Shows the unlock popup: copies an achievement's name, description and completed icon into its
 * labels, then fires the AchieveAppear animator trigger. Awake must have run first so that the
 * animator reference is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class AchievementNotificationController : MonoBehaviour
{
    [SerializeField] private Text achievementTitleLabel;
    [SerializeField] private Text achievementDescriptionLabel;
    [SerializeField] private Image achievementIcon;
    private Animator m_animator;

    private void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

    public void ShowNotification(Achievement achievement)
    {
        achievementTitleLabel.text = achievement.Name;
        achievementDescriptionLabel.text = achievement.Description;
        achievementIcon.sprite = achievement.IconComplete;
        m_animator.SetTrigger("AchieveAppear");
    }
}
