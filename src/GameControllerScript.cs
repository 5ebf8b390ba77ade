using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a round: counts the good hits and, when the ring reaches the end trigger, goes back to the
/// title.
/// </summary>
public class GameControllerScript : MonoBehaviour {

    public enum MorseSignals { Dot, Dash, Empty }

    public Collider GameEndTrigger;
    public int Score = 0;

    public void OnGoodHit() {
        Score++;
    }

    public void GameOver() {
        Debug.Log("game over, score " + Score);
        SceneManager.LoadScene("Title");
    }
}
