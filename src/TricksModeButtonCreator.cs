/*
 * Builds the trick list UI in Awake: it destroys the viewport's existing children, then creates
 * one button per trick. Each button is parented to the viewport, initialized with its trick and
 * the game mechanics, and kept in a list for GetAllTricksButtons.
 */
using System.Collections.Generic;
using UnityEngine;

public class TricksModeButtonCreator : MonoBehaviour
{
    [SerializeField] private List<Trick> tricks;
    [SerializeField] private TricksButton tricksButtonPrefab;
    [SerializeField] private Transform viewPortTransform;
    [SerializeField] private GameMechanics gameMechanics;

    private List<TricksButton> tricksButtons = new List<TricksButton>();

    void Awake()
    {
        foreach (Transform child in viewPortTransform)
        {
            Destroy(child.gameObject);
        }
        {
            for (int x = 0; x < tricks.Count; x++)
            {
                TricksButton tricksButton = Instantiate(tricksButtonPrefab);
                tricksButton.transform.SetParent(viewPortTransform);
                tricksButton.gameObject.SetActive(true);
                tricksButton.Init(tricks[x], gameMechanics);
                // SetParent keeps the world transform by default, so the scale is reset to one
                // afterward.
                tricksButton.transform.localScale = Vector3.one;
                tricksButtons.Add(tricksButton);
            }
        }
    }

    public List<TricksButton> GetAllTricksButtons()
    {
        return tricksButtons;
    }
}
