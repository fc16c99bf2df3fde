using UnityEngine;

/// <summary>
/// On the main camera. Keeps the enemies' pause: PauseMenu sets it and PlayerMovement's resumes
/// end it.
/// </summary>
public class InputManager : MonoBehaviour
{
    public bool enemyPause;

    public void SetEnemyPause()
    {
        enemyPause = true;
    }
}
