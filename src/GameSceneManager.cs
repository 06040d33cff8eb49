/*
 * Loads the Game scene additively for the level chosen in sl. When GameData raises exitGame, it
 * unloads the scene, drops its listener and plays the return-to-level-select animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSceneManager : MonoBehaviour
{
    public Level sl;
    public GameData gd;

    public void StartGameMode1()
    { 
        gd.SetLevel(sl.GetLevel());
        SceneManager.LoadScene("Game", LoadSceneMode.Additive);
        gd.exitGame.AddListener(EndGameMode1);
    }


    public void EndGameMode1()
    {
        gd.exitGame.RemoveListener(EndGameMode1);
        SceneManager.UnloadSceneAsync("Game");

        GetComponent<Animator>().SetTrigger("Game1ToLevelSelect");
    }
}
