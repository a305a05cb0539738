/*
 * Plays one-shot sound effects through one AudioSource in answer to static events from across the
 * game. The first instance keeps itself and later copies destroy themselves, but every copy adds
 * its handlers in Start and removes them in OnDestroy. Most handlers just play a clip. Chewing is
 * throttled, egg cracks cycle through a set, coin sounds repeat for a given time and trick sounds
 * play after a per-trick delay.
 */
using System.Collections;
using UnityEngine;

public class SfxController : MonoBehaviour
{
    [SerializeField] AudioSource audioSource;
    [SerializeField] AudioClip tapSound;
    [SerializeField] AudioClip addressCopiedSound;
    [SerializeField] AudioClip withdrawReward;
    [SerializeField] AudioClip levelUpSound;
    [SerializeField] AudioClip chewSound;
    [SerializeField] AudioClip eggCrackFinalSound;
    [SerializeField] AudioClip[] eggCrackSounds;
    [SerializeField] AudioClip achievementSound;
    [SerializeField] AudioClip negativeSound;
    [SerializeField] AudioClip[] coinSounds;
    [SerializeField] AudioClip bonusXpSound;
    [SerializeField] AudioClip bonusEnergySound;
    [SerializeField] DelayedAudioClip[] dragonTrickSounds;

    public static SfxController instance;

    /// <summary>
    /// Index of the next egg crack clip; it wraps back to 0 at the end of eggCrackSounds.
    /// </summary>
    int eggCrackId;

    /// <summary>
    /// Cleared for half a second after each chew sound.
    /// </summary>
    bool chewAvailable = true;

    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        ButtonAnimationController.OnButtonTapped += PlayTapSound;
        BitcoinDonateMenu.OnAddressCopied += PlayAddressCopiedSound;
        HuntController.OnWithdrawReward += PlayWithdrawRewardSound;
        LevelUpAnimation.OnLevelUp += PlayLevelUpSound;
        CandyController.OnEatCandy += PlayChewSound;
        EggCracker.OnCrackEgg += PlayCrackEggSound;
        EggCracker.OnCrackOpenEgg += PlayCrackOpenEggSound;
        Achievement.OnAchievementUnlocked += PlayAchievementSound;
        TrainingController.OnFailToTrain += PlayNegativeSound;
        TricksModeView.OnFailToOpenTricksView += PlayNegativeSound;
        HuntController.OnFailToHunt += PlayNegativeSound;
        GoldTextUpdater.OnGoldTextUpdate += PlayLoopCoinSound;
        XpBonus.OnXpBonus += PlayBonusXpSound;
        EnergyBonus.OnEnergyBonus += PlayBonusEnergySound;
        TrainingController.OnTrained += PlayTrickSound;
    }

    void OnDestroy()
    {
        ButtonAnimationController.OnButtonTapped -= PlayTapSound;
        BitcoinDonateMenu.OnAddressCopied -= PlayAddressCopiedSound;
        HuntController.OnWithdrawReward -= PlayWithdrawRewardSound;
        LevelUpAnimation.OnLevelUp -= PlayLevelUpSound;
        CandyController.OnEatCandy -= PlayChewSound;
        EggCracker.OnCrackEgg -= PlayCrackEggSound;
        EggCracker.OnCrackOpenEgg -= PlayCrackOpenEggSound;
        Achievement.OnAchievementUnlocked -= PlayAchievementSound;
        TrainingController.OnFailToTrain -= PlayNegativeSound;
        TricksModeView.OnFailToOpenTricksView -= PlayNegativeSound;
        HuntController.OnFailToHunt -= PlayNegativeSound;
        GoldTextUpdater.OnGoldTextUpdate -= PlayLoopCoinSound;
        XpBonus.OnXpBonus -= PlayBonusXpSound;
        EnergyBonus.OnEnergyBonus -= PlayBonusEnergySound;
        TrainingController.OnTrained -= PlayTrickSound;
    }

    void PlayTapSound()
    {
        audioSource.PlayOneShot(tapSound);
    }

    void PlayAddressCopiedSound()
    {
        audioSource.PlayOneShot(addressCopiedSound);
    }

    void PlayWithdrawRewardSound()
    {
        audioSource.PlayOneShot(withdrawReward);
    }

    void PlayLevelUpSound()
    {
        audioSource.PlayOneShot(levelUpSound);
    }

    void PlayChewSound()
    {
        // Chew events arriving within 0.5 seconds of a played chew are dropped, not queued.
        if (chewAvailable)
        {
            audioSource.PlayOneShot(chewSound);
            chewAvailable = false;
            StartCoroutine(ResetShewAsync());
        }
    }

    IEnumerator ResetShewAsync()
    {
        yield return new WaitForSeconds(0.5f);
        chewAvailable = true;
    }

    void PlayCrackEggSound()
    {
        audioSource.PlayOneShot(eggCrackSounds[eggCrackId]);
        // With three clips the order is 0, 1, 2, 0 and so on.
        eggCrackId = (++eggCrackId) % eggCrackSounds.Length;
    }

    void PlayCrackOpenEggSound()
    {
        audioSource.PlayOneShot(eggCrackFinalSound);
    }

    void PlayAchievementSound(Achievement obj)
    {
        audioSource.PlayOneShot(achievementSound);
    }

    void PlayNegativeSound(ResourceErrorNames errorName)
    {
        audioSource.PlayOneShot(negativeSound);
    }

    void PlayLoopCoinSound(float playForHowLong)
    {
        // Each call starts its own loop and earlier loops keep running, so overlapping gold
        // updates layer their coin sounds.
        StartCoroutine(PlayLoopCoinAsync(playForHowLong));
    }

    IEnumerator PlayLoopCoinAsync(float playForHowLong)
    {
        var currentPlayTime = 0f;
        var soundDelay = 0.12f;

        // The time is checked before each wait, so a sound can play after the requested duration.
        // For 0.3 seconds, sounds play at 0.12, 0.24 and 0.36 seconds, and a duration of 0 still
        // plays one sound.
        while (currentPlayTime <= playForHowLong)
        {
            yield return new WaitForSeconds(soundDelay);
            currentPlayTime += soundDelay;
            // Random.Range with int arguments excludes the upper bound, so any clip in coinSounds
            // can be picked, and each plays at half volume.
            audioSource.PlayOneShot(coinSounds[Random.Range(0, coinSounds.Length)], 0.5f);
        }
    }

    void PlayBonusXpSound()
    {
        audioSource.PlayOneShot(bonusXpSound);
    }

    void PlayBonusEnergySound()
    {
        audioSource.PlayOneShot(bonusEnergySound);
    }

    void PlayTrickSound(Trick trick)
    {
        // The trick name's enum value indexes dragonTrickSounds, so the entries must follow the
        // enum's order.
        var index = (int)trick.GetDragonTrickName();
        // Each trick's sound plays after that entry's own delay, in seconds.
        StartCoroutine(PlaySoundAsync(dragonTrickSounds[index].audioClip, dragonTrickSounds[index].delay));
    }

    IEnumerator PlaySoundAsync(AudioClip audioClip, float delay)
    {
        yield return new WaitForSeconds(delay);
        audioSource.PlayOneShot(audioClip);
    }
}
