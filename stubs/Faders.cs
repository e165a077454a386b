// Stand-ins for the screen faders: DefaultScreenFader's fade draws nothing here, and
// SimpleSceneFader loads the scene it names at once, without the fade.
using UnityEngine;
using UnityEngine.SceneManagement;

public class DefaultScreenFader : MonoBehaviour
{
    public void myScreenFadeerFunction() { }
}

public static class SimpleSceneFader
{
    public static void ChangeSceneWithFade(string scene)
    {
        SceneManager.LoadScene(scene);
    }
}
