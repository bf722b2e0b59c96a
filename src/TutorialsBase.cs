using UnityEngine;

// Base of the tutorial step controllers: the overlay it drives and the player's tutorial progress.
public class TutorialsBase : MonoBehaviour
{
    public TutorialsUIController controller;
    public PlayerTutorialsController playerTutorialsController;
}
