/*
 * Animates a numeric label from its current value to a target over UpdateDelay seconds, or sets it
 * at once, and shows negative values as 0. Subclasses supply the targets, and other components
 * read UpdateDelay to match its timing.
 */
using UnityEngine;
using TMPro;

public class ScoreTextUpdater : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI scoreText;
    [SerializeField][Range(0f, 3f)] private float updateDelay;
    private float currentProgress;
    private int startScore;
    private int currentScore;
    private int scoreDifference;

    public float UpdateDelay { get { return updateDelay; } protected set { updateDelay = value; } }

    public void UpdateScoreInstantly(int targetScore)
    {
        currentScore = targetScore;
        currentProgress = 1;
        WriteScoreToText(currentScore);
    }

    public void UpdateScoreTo(int targetScore)
    {
        Debug.Log("Start score " + startScore + " target score " + targetScore);
        startScore = currentScore;
        // Starts from the value currently displayed, so a new target set mid-count continues from
        // there.
        scoreDifference = targetScore - currentScore;
        currentProgress = 0;
    }

    void Update()
    {
        if (currentProgress < 1)
        {
            // A 2 s delay at 60 fps advances progress by about 0.0083 per frame; an UpdateDelay of
            // 0 gives infinity, which clamps to 1 and finishes in one frame.
            currentProgress = Mathf.Min(currentProgress + Time.deltaTime / UpdateDelay, 1);
            // Clamped to 1, so the last frame lands exactly on the target.
            currentScore = startScore + (int)(scoreDifference * currentProgress);
            WriteScoreToText(currentScore);
        }
    }

    private void WriteScoreToText(int score)
    {
        if (score < 0)
        {
            score = 0;
        }
        scoreText.text = score.ToString();
    }
}
