/*
 * Plays the level-up popup whenever the level view signals that its level-up has finished,
 * subscribing only while this object is enabled.
 */
using UnityEngine;

public class LupAnim : MonoBehaviour
{
    [SerializeField] private LevelUpAnimation levelUpAnimation;
    private void OnEnable()
    {
        LevelViewController.OnLevelUpFinished += ShowLevelUpAnimation;
    }

    private void OnDisable()
    {
        LevelViewController.OnLevelUpFinished -= ShowLevelUpAnimation;
    }

    private void ShowLevelUpAnimation()
    {
        levelUpAnimation.ShowLevelUp();
    }
}
