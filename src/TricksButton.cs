/*
 * Drives one trick button. Init binds a Trick and GameMechanics and fills the name, XP and energy
 * labels. Each frame the masked bar shows the trick's cooldown progress. A click asks
 * GameMechanics to try the trick only while the button is unlocked. Init must run before the first
 * Update, because Update reads trick.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class TricksButton : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private GameObject lockedGo;
    [SerializeField] private GameObject unlockedGo;
    
    [SerializeField] private MaskedBar maskedBar;

    [SerializeField] private TextMeshProUGUI nameText;
    [SerializeField] private TextMeshProUGUI xpText;
    [SerializeField] private TextMeshProUGUI energyText;
    
    private GameMechanics gameMechanics;
    private Trick trick;

    /// <summary>
    /// Starts locked, so clicks are ignored until UnlockButton runs.
    /// </summary>
    private bool locked = true;

    public void Init(Trick trick, GameMechanics gameMechanics)
    {
        this.trick = trick;
        this.gameMechanics = gameMechanics;

        // Uses the enum name, so the Spin trick produces a button named "Spin-btn" and the label
        // "Spin!".
        name = trick.GetDragonTrickName() + "-btn";
        nameText.text = trick.GetDragonTrickName() + "!";
        xpText.text = trick.GetXP() + "XP";
        energyText.text = trick.GetEnergyCost().ToString();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(locked == false) 
            gameMechanics.TryToDoTrick(trick);
    }

    private void Update()
    {
        // The bar's maximum is 1, so CooldownProgress is treated as a fraction from 0 to 1.
        maskedBar.UpdateBarPosition(trick.CooldownProgress(), 1f);
    }

    public void PreUnlock()
    {
        gameObject.SetActive(true);
        lockedGo.SetActive(true);
        unlockedGo.SetActive(false);
        locked = true;
    }

    /// <summary>
    /// Hides the whole button and leaves lockedGo and unlockedGo as they were.
    /// </summary>
    public void LockButton()
    {
        gameObject.SetActive(false);
        locked = true;
    }

    public void UnlockButton()
    {
        gameObject.SetActive(true);
        lockedGo.SetActive(false);
        unlockedGo.SetActive(true);
        locked = false;
    }
}
