/*
 * A score label for hoarded treasure: on enable it jumps straight to the controller's total, then
 * animates toward the new total on each hoard event.
 */
using UnityEngine;
using TMPro;

public class TreasureTextUpdater : ScoreTextUpdater
{
    [SerializeField] private TreasuresController treasuresController;

    private void OnEnable() 
    {
        UpdateScoreInstantly(treasuresController.GetTreasureHoarded());
        TreasuresController.OnHoardTreasure += UpdateTreasureScore;
    }

    private void OnDisable() 
    {
        TreasuresController.OnHoardTreasure -= UpdateTreasureScore;
    }

    private void UpdateTreasureScore(int scoreIncrease)
    {
        // Targets the controller's total rather than adding the event's increase.
        int currentTreasure = treasuresController.GetTreasureHoarded();
        UpdateScoreTo(currentTreasure);
    }

}
