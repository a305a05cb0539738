/*
 * A level-up popup: showing it activates the object, and separate methods raise the static
 * OnLevelUp event, spawn sparks and hide it again.
 */
using UnityEngine;

public class LevelUpAnimation : MonoBehaviour
{
    [SerializeField] private SparksSpawner sparksSpawner;
    public static System.Action OnLevelUp;

    private void OnEnable()
    {
        ShowLevelUp();
    }

    public void ShowLevelUp()
    {
        gameObject.SetActive(true);
    }

    private void TriggerLevelUpFromAnim()
    {
        // The null-conditional call makes firing with no listeners do nothing.
        OnLevelUp?.Invoke();
    }
        
    public void HideLevelUpFromAnim()
    {
        gameObject.SetActive(false);
    }

    public void SpawnSparksFromAnim()
    {
        sparksSpawner.SpawnBursts();
    }
}
